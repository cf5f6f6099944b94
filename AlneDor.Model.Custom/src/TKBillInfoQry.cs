using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 退库单查询
    /// </summary>
    [Serializable]
    public class TKBillInfoQry : BaseModel
    {
        public int InBatchId { get; set; }

        public string PNo { get; set; }

        public string ItemCode { get; set; }

        public int ItemId { get; set; }

        public string ItemName { get; set; }

        public string Spec { get; set; }

        public int UnitId { get; set; }

        public string UnitName { get; set; }

        public double DrugNum { get; set; }

        public double RetailPrice { get; set; }

        public double StockPrice { get; set; }

        public double TotalPrice { get; set; }

        public double TotalRetail { get; set; }
    }
}
