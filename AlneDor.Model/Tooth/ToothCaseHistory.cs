using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 牙科病历
    /// </summary>
    [Serializable]
    public class ToothCaseHistory : BaseModel
    {
        public string AdviceNotice { get; set; }

        public string CheckCT { get; set; }

        public string CheckCTXRay { get; set; }

        public string Diagnosis { get; set; }

        public bool IsClearTooths { get; set; }

        public DateTime OperTime { get; set; }

        public int PatId { get; set; }

        public string PersonHistory { get; set; }

        public string ToothPosition { get; set; }

        public int ToothType { get; set; }

        public string TreatmentPlan { get; set; }

        public string TreatmentProcess { get; set; }

        public string MainInform { get; set; }

        public string SickHist { get; set; }

        public int QueueId { get; set; }

        /// <summary>
        /// 就诊（挂号）编号
        /// </summary>
        public int MzRegId { get; set; }

        public string SearchMemo { get; set; }

        public int CaseID { get; set; }

        public string ToothDescription { get; set; }

        public string MedicalHistory { get; set; }

        public string SpecialistCheck { get; set; }

        public string AuxiliaryCheck { get; set; }

        public string SugPhrasesTemplateInfo { get; set; }

        public string Operation { get; set; }

        public string DoctorAdvice { get; set; }

        public DateTime VisitDate { get; set; }
    }
}
