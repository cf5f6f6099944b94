using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 日报支付方式统计
    /// </summary>
    [Serializable]
    public class PayWayAccountOfDaliyReport : BaseModel
    {
        public int InvoiceCount { get; set; }
        public double TotalAmount { get; set; }
        public string PayWayAccount { get; set; }
    }
}
