using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 序号配置
    /// </summary>
    [Serializable]
    public class SysSequenceConfig : BaseModel
    {
        public int CurrentValue { get; set; }

        public string DateFormat { get; set; }

        public string Prefix { get; set; }

        public int ResetType { get; set; }

        public int SequenceLen { get; set; }

        /// <summary>
        /// 序号类型（SequenceType 的值，如 11 病人卡号）
        /// </summary>
        public string SequenceName { get; set; }

        /// <summary>
        /// 科室
        /// </summary>
        public int LocationId { get; set; }

        /// <summary>
        /// 最后取号时间（按 ResetType 重置序号用）
        /// </summary>
        public DateTime? LastTime { get; set; }
    }
}
