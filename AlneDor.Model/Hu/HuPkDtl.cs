using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 库房盘亏单明细
    /// </summary>
    [Serializable]
    public class HuPkDtl : BaseModel
    {
        /// <summary>
        /// 药品号
        /// </summary>
        public int DrugNum { get; set; }

        /// <summary>
        /// 入批次编号
        /// </summary>
        public int InBatchId { get; set; }

        /// <summary>
        /// 项目编号
        /// </summary>
        public int ItemId { get; set; }

        /// <summary>
        /// 零售单价
        /// </summary>
        public double RetailPrice { get; set; }

        /// <summary>
        /// 库存单价
        /// </summary>
        public double StockPrice { get; set; }

        /// <summary>
        /// 单位编号
        /// </summary>
        public int UnitId { get; set; }

        /// <summary>
        /// 单据编号
        /// </summary>
        public int BillId { get; set; }
    }
}
