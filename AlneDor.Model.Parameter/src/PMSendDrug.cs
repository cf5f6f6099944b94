using System;
using System.Collections.Generic;
using AlneDor.Model.Custom;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// The drug service 
    /// </summary>
    [Serializable]
    public class PMSendDrug
    {      
        /// <summary>
        /// Drop the drug list 
        /// </summary>
        public List<uspOuDrugIssueQry> LstSendCurrOuDrugIssue { set; get; }
        /// <summary>
        /// Drop the drug details 
        /// </summary>
        public List<uspOuDrugIssueDtlQry> LstSendOuDrugIssueDtl { set; get; }
        /// <summary>
        /// Dispensary forms 
        /// </summary>
        public uspOuDrugIssueQry CurrOuDrugIssue { set; get; }
        /// <summary>
        /// Users informatio 
        /// </summary>
        public UserProfilesService UserProfiles { set; get; }
        /// <summary>
        /// Dispensing the Id
        /// </summary>
        public int DosageOperID { set; get; }
        /// <summary>
        /// Medication staff 
        /// </summary>
        public BsRoomWindow CurrRoomWindow { set; get; }
        /// <summary>
        /// Can serve the quantity 
        /// </summary>
        public int CanIssueCount { set; get; }
    }
}
