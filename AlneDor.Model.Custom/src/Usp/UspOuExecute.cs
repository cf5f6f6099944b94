using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 门诊执行查询结果
    /// </summary>
    [Serializable]
    public class UspOuExecute : BaseModel
    {
        public double Dosage { get; set; }
        public string DripRates { get; set; }
        public string DrugFormName { get; set; }
        public string FrequencyName { get; set; }
        public int GroupNum { get; set; }
        public bool IsSkinTest { get; set; }
        public int ItemId { get; set; }
        public string ItemName { get; set; }
        public string Memo { get; set; }
        public int NDay { get; set; }
        public int NTime { get; set; }
        public DateTime OperTime { get; set; }
        public int RecipeDtlId { get; set; }
        public string Result { get; set; }
        public string Spec { get; set; }
        public int Status { get; set; }
        public string UnitTakeName { get; set; }
        public string UsageName { get; set; }
    }
}
