using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 其它入库单据查询结果
    /// </summary>
    [Serializable]
    public class OTBillInfoQry : BaseModel
    {
        public int ItemId { get; set; }

        public string ItemName { get; set; }

        public string Spec { get; set; }

        public int UnitId { get; set; }

        public string UnitName { get; set; }

        public double DrugNum { get; set; }

        public double StockPrice { get; set; }

        public double RetailPrice { get; set; }

        /// <summary>
        /// 进价金额（随数量重算）
        /// </summary>
        public double TotalPrice { get { return DrugNum * StockPrice; } }

        /// <summary>
        /// 零售金额（随数量重算）
        /// </summary>
        public double TotalRetail { get { return DrugNum * RetailPrice; } }

        /// <summary>
        /// 入批次号
        /// </summary>
        public string InBatchNo { get; set; }

        public DateTime ProduceDate { get; set; }

        public DateTime LimitDate { get; set; }
    }
}
