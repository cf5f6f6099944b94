using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 证件类型
    /// </summary>
    [Serializable]
    public class BsCertificate : BaseModel
    {
        /// <summary>
        /// 编码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int OrderBy { get; set; }
    }
}
