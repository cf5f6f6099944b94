using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 项目医保对照
    /// </summary>
    [Serializable]
    public class BsItemYb : BaseModel
    {
        /// <summary>
        /// 医保编码
        /// </summary>
        public string YbCode { get; set; }
    }
}
