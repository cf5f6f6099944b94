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

        /// <summary>
        /// 失效期：没有保质期的物品新增时为一年后（与入库单按编码新增相同）
        /// </summary>
        public DateTime LimitDate { get; set; } = DateTime.Today.AddYears(1);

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

        /// <summary>
        /// 批号
        /// </summary>
        public string PNo { get; set; }
    }
}
