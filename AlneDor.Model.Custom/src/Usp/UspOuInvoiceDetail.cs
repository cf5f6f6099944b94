using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 发票明细退费查询结果
    /// </summary>
    [Serializable]
    public class UspOuInvoiceDetail : PmOuInvoiceDtlQuery
    {
        public double AdminChgSum { get; set; }
        public double AfterDisc { get; set; }
        public double AllMinQty { get; set; }
        public double AllPackQty { get; set; }
        public int BackFlag { get; set; }
        public double BackQty { get; set; }
        public double BeforeDisc { get; set; }
        public double DefPrice { get; set; }
        public double DefTotPrice { get; set; }
        public int DrugId { get; set; }
        public double ExeQty { get; set; }
        public int GroupNo { get; set; }
        public int ItemId { get; set; }
        public double MinUnitPrice { get; set; }
        public string OuCode { get; set; }
        public double PackSize { get; set; }
        public double PackUnitPrice { get; set; }
        public double PriceRate { get; set; }
        public double Qty { get; set; }
        public double RateAmt { get; set; }
        public double RatioDisc { get; set; }
        public double RetailPrice { get; set; }
        public double TotPrice { get; set; }
        public int Type { get; set; }
    }
}
