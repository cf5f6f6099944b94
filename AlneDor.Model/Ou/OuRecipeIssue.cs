using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 门诊处方发药
    /// </summary>
    [Serializable]
    public class OuRecipeIssue : BaseModel
    {

    }
}
