using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 退货单查询
    /// </summary>
    [Serializable]
    public class THBillInfoQry : BaseModel
    {
        public int InBatchId { get; set; }

        public string InBatchNo { get; set; }

        public bool IsMargin { get; set; }

        public string ItemCode { get; set; }

        public int ItemId { get; set; }

        public string ItemName { get; set; }

        public string Memo { get; set; }

        public string Spec { get; set; }

        public int UnitId { get; set; }

        public string UnitName { get; set; }

        public string VoucherNo { get; set; }

        public double DrugNum { get; set; }

        public double RetailPrice { get; set; }

        public double StockNum { get; set; }

        public double StockPrice { get; set; }

        public double TotalPrice { get; set; }

        public double TotalRetail { get; set; }

        /// <summary>
        /// 批号
        /// </summary>
        public string PNo { get; set; }

        /// <summary>
        /// 生产厂家
        /// </summary>
        public string ManufactureryName { get; set; }
    }
}
