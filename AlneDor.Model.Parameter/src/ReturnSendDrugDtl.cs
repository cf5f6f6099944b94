using System;
using System.Collections.Generic;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// Users submit the return results drug class
    /// </summary>
    [Serializable]
    public class ReturnSendDrugDtl
    {
        /// <summary>
        /// Call results 
        /// </summary>
        public bool Return { set; get; }
        /// <summary>
        /// The error message 
        /// </summary>
        public string ErrorMsg { set; get; }
        /// <summary>
        /// Warning message 
        /// </summary>
        public string WarningMsg { set; get; }
        /// <summary>
        /// The error code 
        /// </summary>
        public int ErrorCode { set; get; }      
        /// <summary>
        /// Inventory update 
        /// </summary>
        public List<Rmstores> LstRmStoreUpdate { set; get; }
        /// <summary>
        /// The prescription is updated 
        /// </summary>
        public List<OuRecipeDtl> LstOuRecipeDtl { set; get; }
        /// <summary>
        /// Stock outbound details 
        /// </summary>
        public List<RmOutDtl> LstRmOutDtl { set; get; }
    }
}
