using System;

namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 枚举项
    /// </summary>
    [Serializable]
    public class EnumStruct
    {
        /// <summary>
        /// 编码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 编号
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        private string _desc;

        /// <summary>
        /// 说明，未给出时为名称
        /// </summary>
        public string Desc
        {
            get { return _desc ?? Name; }
            set { _desc = value; }
        }
    }
}
