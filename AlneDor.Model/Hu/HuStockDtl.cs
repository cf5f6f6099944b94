using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 库房入库单明细
    /// </summary>
    [Serializable]
    public class HuStockDtl : BaseModel
    {
        /// <summary>
        /// 入批次号
        /// </summary>
        public string InBatchNo { get; set; }
    }
}
