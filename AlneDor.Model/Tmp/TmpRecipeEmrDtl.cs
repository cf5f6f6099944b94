using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 处方模板明细
    /// </summary>
    [Serializable]
    public class TmpRecipeEmrDtl : BaseModel
    {
        public int Days { get; set; }

        public double Dosage { get; set; }

        public int FrequencyId { get; set; }

        public int GroupNum { get; set; }

        public int ItemID { get; set; }

        public string Memo { get; set; }

        public double PriceDiag { get; set; }

        public string Spec { get; set; }

        public double Totality { get; set; }

        public int UnitDiagID { get; set; }

        public int UnitTakeId { get; set; }

        public int UsageId { get; set; }

        /// <summary>
        /// 所属处方模板
        /// </summary>
        public int TmpRecipeEmrId { get; set; }
    }
}
