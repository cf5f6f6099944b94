using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 单据删除发票记录
    /// </summary>
    [Serializable]
    public class ReceiptsDeleteInvoice : BaseModel
    {
        public string InvoiceId { get; set; }

        public OuInvoiceDtl OuInvoiceDtl { get; set; }
    }
}
