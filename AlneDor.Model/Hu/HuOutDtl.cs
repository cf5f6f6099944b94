using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 库房出库单明细
    /// </summary>
    [Serializable]
    public class HuOutDtl : BaseModel
    {
        /// <summary>
        /// 入批次编号
        /// </summary>
        public int InBatchId { get; set; }
    }
}
