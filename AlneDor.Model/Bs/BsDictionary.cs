using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 数据字典
    /// </summary>
    [Serializable]
    public class BsDictionary : BaseModel
    {
        /// <summary>
        /// 编码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Code1
        /// </summary>
        public string Code1 { get; set; }

        /// <summary>
        /// 字典类型
        /// </summary>
        public int DictType { get; set; }

        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsActive { get; set; }
    }
}
