using System;
using System.Collections.Generic;
using AlneDor.Model.Custom;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// 治疗方案参数
    /// </summary>
    [Serializable]
    public class PMTreatmentPlan
    {
        public uspHisOuPatientQry CurrentPatient { get; set; }

        public AdEmr ademr { get; set; }

        public int TjItemID { get; set; }

        public List<OuRecipe> RecipeList { get; set; } = new List<OuRecipe>();

        public List<OuRecipeDtl> RecipeDtlList { get; set; } = new List<OuRecipeDtl>();

        public List<OuRecipeChin> RecipeChinList { get; set; } = new List<OuRecipeChin>();

        public List<OuExecute> ExecuteList { get; set; } = new List<OuExecute>();

        public List<TjItemRecord> TjRecordList { get; set; } = new List<TjItemRecord>();

        public List<ToothImage> TjRecordToothImage { get; set; } = new List<ToothImage>();

        public List<TjSummary> TjSummaryList { get; set; } = new List<TjSummary>();

        public List<int> DelRecipeIDs { get; set; } = new List<int>();

        public List<int> DelRecipeDtlIDs { get; set; } = new List<int>();

        public List<KeyValuePair<int, int>> DelRecipeDtlIDAndItemID { get; set; } = new List<KeyValuePair<int, int>>();

        public List<int> DelRecipeChinIDs { get; set; } = new List<int>();

        public List<int> DelExecuteIDs { get; set; } = new List<int>();

        public List<int> DelTjSummaryIDs { get; set; } = new List<int>();

        public int Count { get; set; }
    }
}
