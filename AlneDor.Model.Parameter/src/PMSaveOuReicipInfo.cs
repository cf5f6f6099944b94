using System;
using System.Collections.Generic;
using AlneDor.Model.Custom;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// Outpatient doctors save prescription info class
    /// </summary>
    [Serializable]
    public class PMSaveOuReicipInfo
    {
        /// <summary>
        /// Patient info model
        /// </summary>
        public uspHisOuPatientQry HisOuHosInfo { get; set; }
        /// <summary>
        /// Chinese medicine injection prescription
        /// </summary>
        public List<OuRecipe> LstChineseRecipe { get; set; }
        /// <summary>
        /// Chinese prescription collected loading
        /// </summary>
        public List<uspOuInvoiceDtlQry> LstUspOuInvoiceDtl { get; set; }
        /// <summary>
        /// Chinese prescription loading
        /// </summary>
        public List<uspOuRecipeDtlQry> LstUspChineseRecipeDtl { get; set; }
        /// <summary>
        /// The remedy 
        /// </summary>
        public List<uspOuInvoiceDtlQry> LstHasAttach { set; get; }
        /// <summary>
        /// Wether pay 
        /// </summary>
        public bool IsCharge { set; get; }
        /// <summary>
        /// The patient Id the
        /// </summary>
        public int PatId { set; get; }
        /// <summary>
        /// The service number 
        /// </summary>
        public string InvoNo { set; get; }
        /// <summary>
        /// The Hospital Id
        /// </summary>
        public int HospitalID { set; get; }
    }
}
