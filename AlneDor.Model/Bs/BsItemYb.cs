using System;
using System.Data;

namespace AlneDor.Model
{
    /// <summary>
    /// 项目医保对照
    /// </summary>
    [Serializable]
    public class BsItemYb : BaseModel
    {
        public BsItemYb() { }

        /// <summary>
        /// 从数据行读取
        /// </summary>
        public BsItemYb(IDataReader reader)
        {
            Fill(reader);
        }

        /// <summary>
        /// 医保编码
        /// </summary>
        public string YbCode { get; set; }
    }
}
