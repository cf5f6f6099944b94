using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 病人发票信息
    /// </summary>
    [Serializable]
    public class UspPatInvoiceInfo : BaseModel
    {
        public DateTime InvoiceOperTime { get; set; }
        public int InvoId { get; set; }
        public string InvoNo { get; set; }
        public bool IsCancel { get; set; }
        public string ItemName { get; set; }
    }
}
