using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 记账类型
    /// </summary>
    [Serializable]
    public class BsTallyType : BaseModel
    {
        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// 记账组
        /// </summary>
        public int TallyGroupId { get; set; }
    }
}
