using System;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// The patient information class
    /// </summary>
    [Serializable]
    public class PMSaveHosInfo
    {
        /// <summary>
        /// Read 
        /// </summary>
        public int CurrentInvoiceId { set; get; }
        /// <summary>
        /// The card number 
        /// </summary>
        public string CardNo { set; get; }
        /// <summary>
        /// The last registration Id
        /// </summary>
        public int LastMzRegId { set; get; }
        /// <summary>
        /// The call result 
        /// </summary>
        public bool IsSuccess { set; get; }
        /// <summary>
        /// wrong message 
        /// </summary>
        public string ErrorMsg { set; get; }
    }
}
