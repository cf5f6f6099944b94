using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 门诊病历模板
    /// </summary>
    [Serializable]
    public class TmpOuEmr : BaseModel
    {
        public string Abortion { get; set; }

        public string AllErgy { get; set; }

        public string Complaint { get; set; }

        public string FamilyHistoryOther { get; set; }

        public string GroupMain { get; set; }

        public string GroupSub { get; set; }

        public string Impression { get; set; }

        public bool IsActive { get; set; }

        public int LocationId { get; set; }

        public int LsOpenType { get; set; }

        public string MainInform { get; set; }

        public string Menarche { get; set; }

        public string Name { get; set; }

        public int OperId { get; set; }

        public DateTime OperTime { get; set; }

        public string OtherHistory { get; set; }

        public string PhysicalCheck { get; set; }

        public string PresentHistory { get; set; }

        public string SickHist { get; set; }

        public string TBP { get; set; }

        public int ToothCaseContId { get; set; }

        public string TP { get; set; }

        public string TR { get; set; }

        public string Treatment { get; set; }

        public string TT { get; set; }

        public string Type { get; set; }

        public string UsDrugCase { get; set; }

        public string Analys { get; set; }

        public string CheckCT { get; set; }

        public string CheckUp { get; set; }

        public string Disposal { get; set; }

        public string Others { get; set; }
    }
}
