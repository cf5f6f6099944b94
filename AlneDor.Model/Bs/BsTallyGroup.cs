using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 记账组
    /// </summary>
    [Serializable]
    public class BsTallyGroup : BaseModel
    {
        /// <summary>
        /// 扩展字段2
        /// </summary>
        public string F2 { get; set; }

        /// <summary>
        /// 扩展字段3
        /// </summary>
        public string F3 { get; set; }

        /// <summary>
        /// 扩展字段4
        /// </summary>
        public string F4 { get; set; }

        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsActive { get; set; }
    }
}
