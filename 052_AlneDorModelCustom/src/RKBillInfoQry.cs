using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 入库单查询
    /// </summary>
    [Serializable]
    public class RKBillInfoQry : BaseModel
    {
        public string BarCode { get; set; } = string.Empty;

        public string ItemCode { get; set; }

        public int ItemId { get; set; }

        public string ItemName { get; set; }

        public DateTime LimitDate { get; set; }

        public string ManufactureryName { get; set; }

        public int ManuId { get; set; }

        public DateTime ProduceDate { get; set; }

        public string Spec { get; set; }

        public int TMonth { get; set; }

        public int TYear { get; set; }

        public int UnitId { get; set; }

        public string UnitName { get; set; }

        public double DrugNum { get; set; }

        public double RetailPrice { get; set; }

        public double StockPrice { get; set; }

        public double TotalPrice { get; set; }

        public double TotalRetail { get; set; }

        /// <summary>
        /// 入批次号
        /// </summary>
        public string InBatchNo { get; set; }
    }
}
