using System;
using System.Collections.Generic;
using AlneDor.Model.Custom;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// Outpatient doctors prescriptions return to the results of the class
    /// </summary>
    [Serializable]
    public class ReturnOuRecipe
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
        /// Delete the number 
        /// </summary>
        public int DelCount { set; get; }
        /// <summary>
        /// The error code 
        /// </summary>
        public int ErrorCode { set; get; } 
        /// <summary>
        /// West prescription 
        /// </summary>
        public OuRecipe WestRecipe { get; set; }
        /// <summary>
        /// West prescription collected 
        /// </summary>
        public List<uspOuRecipeDtlQry> LstWestUspOuRecipeDtlQry { get; set; }
        /// <summary>
        /// Chinese prescription 
        /// </summary>
        public OuRecipe ChineseRecipe { get; set; }
        /// <summary>
        /// Chinese prescription to collect 
        /// </summary>
        public List<uspOuRecipeDtlQry> LstChineseUspOuRecipeDtlQry { get; set; }
        /// <summary>
        /// The prescription check 
        /// </summary>
        public OuRecipe CheckRecipe { get; set; }
        /// <summary>
        /// Check the inspection prescription to collect 
        /// </summary>
        public List<uspOuRecipeDtlQry> LstCheckUspOuRecipeDtlQry { get; set; }
        /// <summary>
        /// Deposit the prescription information 
        /// </summary>
        public OuRecipeChin RecipeChin { get; set; }
        /// <summary>
        /// West prescriptions the increase the drug 
        /// </summary>
        public List<OuRecipeDtl> LstWestRecipeDtl { set; get; }
        /// <summary>
        /// Traditional Chinese medicine prescription add drugs 
        /// </summary>
        public List<OuRecipeDtl> LstChineseRecipeDtl { set; get; }
        /// <summary>
        /// The prescription check the increase the drug 
        /// </summary>
        public List<OuRecipeDtl> LstCheckRecipeDtl { set; get; }
    }
}
