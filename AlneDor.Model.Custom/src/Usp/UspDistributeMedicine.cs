using System;
using System.Collections.Generic;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 发药信息
    /// </summary>
    [Serializable]
    public class UspDistributeMedicine : BaseModel
    {
        public List<OuRecipeDtl> OuRecipeDtlList { get; set; }
        public OuRecipeChin RecipeChinInfo { get; set; }
        public List<UspOuRecipeDtl> RecipeDtlList { get; set; }
        public OuRecipe RecipeInfo { get; set; }
    }
}
