using System;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// 门诊发票查询参数
    /// </summary>
    [Serializable]
    public class PmOuInvoiceQuery
    {
        public string InvoNo { get; set; }
    }
}
