using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 发票支付方式金额
    /// </summary>
    [Serializable]
    public class UspOuInvoicePayWay : BaseModel
    {
        public int InvoId { get; set; }
        public int PaywayAmount { get; set; }
        public int PaywayId { get; set; }
        public string PaywayName { get; set; }
    }
}
