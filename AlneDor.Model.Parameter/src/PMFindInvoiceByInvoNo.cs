using System;
using System.Collections.Generic;
using AlneDor.Model.Custom;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// 按发票号查询发票参数
    /// </summary>
    [Serializable]
    public class PMFindInvoiceByInvoNo
    {
        public List<uspOuInvoiceDtlQry> LstUspOuInvoiceDtl { get; set; }

        public List<uspOuInvoiceInvItemGoupSumQry> LstInvItemGoupSum { get; set; }
    }
}
