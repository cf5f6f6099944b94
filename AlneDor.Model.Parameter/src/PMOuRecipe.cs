using System;
using System.Collections.Generic;
using AlneDor.Model.Custom;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// The prescription 
    /// </summary>
    [Serializable]
    public class PMOuRecipe
    {
        /// <summary>
        /// West prescription 
        /// </summary>
        public OuRecipe WestRecipe { get; set; }
        /// <summary>
        /// West prescription query module 
        /// </summary>
        public List<uspOuRecipeDtlQry> LstWestUspOuRecipeDtlQry { get; set; }
        /// <summary>
        /// West prescription deleted model 
        /// </summary>
        public List<uspOuRecipeDtlQry> LstDelWestUspOuRecipeDtlQry { get; set; }
        /// <summary>
        /// Chinese patent medicine prescription 
        /// </summary>
        public OuRecipe ChineseRecipe { get; set; }
        /// <summary>
        /// Chinese patent medicine prescription query module 
        /// </summary>
        public List<uspOuRecipeDtlQry> LstChineseUspOuRecipeDtlQry { get; set; }
        /// <summary>
        /// Chinese patent medicine prescription removed model 
        /// </summary>
        public List<uspOuRecipeDtlQry> LstDelChineseUspOuRecipeDtlQry { get; set; }
        /// <summary>
        /// The prescription check 
        /// </summary>
        public OuRecipe CheckRecipe { get; set; }
        /// <summary>
        /// Check the prescription query module 
        /// </summary>
        public List<uspOuRecipeDtlQry> LstCheckUspOuRecipeDtlQry { get; set; }
        /// <summary>
        /// Check the prescription deleted model 
        /// </summary>
        public List<uspOuRecipeDtlQry> LstDelCheckUspOuRecipeDtlQry { get; set; }
        /// <summary>
        /// Traditional Chinese medicine prescription record is stored procedure 
        /// </summary>
        public OuRecipeChin RecipeChin { get; set; }
        /// <summary>
        /// After verification list 
        /// </summary>
        public List<uspBsItemAttachQry> LstNotSelectAttach { get; set; }
        /// <summary>
        /// Outpatient information model 
        /// </summary>
        public OuHosInfo OuHosInfo { set; get; }
        /// <summary>
        /// The user information 
        /// </summary>
        public UserProfilesService UserProfiles { set; get; }       
        /// <summary>
        /// Register the Id
        /// </summary>
        public int MzRegID { set; get; }
        /// <summary>
        /// The patient Id
        /// </summary>
        public int PatID { set; get; }
        /// <summary>
        /// The registration types Id
        /// </summary>
        public int RegTypeID { set; get; }
        /// <summary>
        /// Sensitive information 
        /// </summary>
        public string SensitiveInfo { set; get; }
        /// <summary>
        /// Cashier 
        /// </summary>
        public bool IsForCharge { set; get; }
        /// <summary>
        /// West prescription of the ID 
        /// </summary>
        public int WestRecipeID { set; get; }
        /// <summary>
        /// Does not work in time 
        /// </summary>
        public bool IsOutWorkTime { set; get; }
    }
}
