using System;
using System.Collections.Generic;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// 门诊发票冲红参数
    /// </summary>
    [Serializable]
    public class PMOuInvoiceAgainst
    {
        public PmOuInvoiceQuery pmInvoiceFile { get; set; }

        public bool IsShared { get; set; }

        public List<OuInvoiceDtl> lstOuInvoiceDel { get; set; }
    }
}
