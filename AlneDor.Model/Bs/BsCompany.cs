using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 往来单位
    /// </summary>
    [Serializable]
    public class BsCompany : BaseModel
    {
        /// <summary>
        /// CompType
        /// </summary>
        public int CompType { get; set; }

        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
    }
}
