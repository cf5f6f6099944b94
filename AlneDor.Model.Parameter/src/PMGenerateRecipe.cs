using System;
using System.Collections.Generic;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// Generated prescription 
    /// </summary>
    [Serializable]
    public class PMGenerateRecipe
    {
        /// <summary>
        /// Check prescription 
        /// </summary>
        public List<OuRecipeDtl> LstCheckRecipeDtl { set; get; }
        /// <summary>
        /// West prescription 
        /// </summary>
        public List<OuRecipeDtl> LstWestRecipeDtl { set; get; }
        /// <summary>
        /// Chinese prescription 
        /// </summary>
        public List<OuRecipeDtl> LstChineseRecipeDtl { set; get; }
        /// <summary>
        /// Double hair drug 
        /// </summary>
        public bool IsDoubleCharged { set; get; }
    }
}
