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

        public List<OuRecipe> RecipeList { get; set; }

        public List<OuRecipeDtl> RecipeDtlList { get; set; }

        public List<OuRecipeChin> RecipeChinList { get; set; }

        public List<OuExecute> ExecuteList { get; set; }

        public List<TjItemRecord> TjRecordList { get; set; }

        public List<ToothImage> TjRecordToothImage { get; set; }

        public List<TjSummary> TjSummaryList { get; set; }

        public List<int> DelRecipeIDs { get; set; } = new List<int>();

        public List<int> DelRecipeDtlIDs { get; set; } = new List<int>();

        public List<KeyValuePair<int, int>> DelRecipeDtlIDAndItemID { get; set; }

        public List<int> DelRecipeChinIDs { get; set; }

        public List<int> DelExecuteIDs { get; set; }

        public List<int> DelTjSummaryIDs { get; set; } = new List<int>();

        public int Count { get; set; }
    }
}
