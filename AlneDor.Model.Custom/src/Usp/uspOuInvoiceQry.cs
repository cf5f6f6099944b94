using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 门诊发票查询结果
    /// </summary>
    [Serializable]
    public class uspOuInvoiceQry : BaseModel
    {
        public double AccountAmount { get; set; }
        public double AmountPay { get; set; }
        public string InvoNo { get; set; }
        public bool IsCancel { get; set; }
        public bool IsTally { get; set; }
        public bool IsVerify { get; set; }
        public int PatId { get; set; }
        public string PatientName { get; set; }
    }
}
