using System;
using System.Collections.Generic;
using AlneDor.Model.Custom;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// Payment for return 
    /// </summary>
    [Serializable]
    public class PMCancelInvoiceInfo
    {
        /// <summary>
        /// The block invoice model 
        /// </summary>
        public OuInvoice InfoOuInvoice { set; get; }
        /// <summary>
        /// The block invoice model  The list of 
        /// </summary>
        public List<OuInvoicePay> LstOuInvoicePayt { set; get; }
        /// <summary>
        /// The block invoice details query results set List 
        /// </summary>
        public List<uspOuInvoiceDtlQry> LstUspOuInvoiceDtl { set; get; }
        /// <summary>
        /// Return the reasons the 
        /// </summary>
        public string CancelMemo { set; get; }
        /// <summary>
        /// The user number 
        /// </summary>
        public int UserID { set; get; }
        /// <summary>
        /// Hospital number 
        /// </summary>
        public int HospitalID { set; get; }
    }
}
