using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 护士执行单明细
    /// </summary>
    [Serializable]
    public class UspOuExecuteQry : BaseModel
    {
        public double Dosage { get; set; }
        public string DripRates { get; set; }
        public string DrugFormName { get; set; }
        public string Frequency { get; set; }
        public int GroupNum { get; set; }
        public string IsSkinTest { get; set; }
        public string ItemName { get; set; }
        public int MzRegId { get; set; }
        public int NDay { get; set; }
        public DateTime OperTime { get; set; }
        public int RecipeDtlId { get; set; }
        public string Result { get; set; }
        public string Spec { get; set; }
        public string UnitTake { get; set; }
        public string Usage { get; set; }
    }
}
