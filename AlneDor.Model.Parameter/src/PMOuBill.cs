using System;
using AlneDor.Model.Custom;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// 门诊账单参数
    /// </summary>
    [Serializable]
    public class PMOuBill
    {
        public PmOuInvoiceQuery pmOuInvoiceQuery { get; set; }

        public ViewLogInfo ViewLogInfo { get; set; }
    }
}
