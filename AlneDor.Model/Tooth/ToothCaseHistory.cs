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

        /// <summary>
        /// 病史陈述（同 SickHist）
        /// </summary>
        public string MedicalHistory
        {
            get { return SickHist; }
            set { SickHist = value; }
        }

        /// <summary>
        /// 专科检查（同 CheckCT）
        /// </summary>
        public string SpecialistCheck
        {
            get { return CheckCT; }
            set { CheckCT = value; }
        }

        /// <summary>
        /// 辅助检查（同 CheckCTXRay）
        /// </summary>
        public string AuxiliaryCheck
        {
            get { return CheckCTXRay; }
            set { CheckCTXRay = value; }
        }

        /// <summary>
        /// 诊断（同 Diagnosis）
        /// </summary>
        public string SugPhrasesTemplateInfo
        {
            get { return Diagnosis; }
            set { Diagnosis = value; }
        }

        /// <summary>
        /// 手术（处置）（同 TreatmentProcess）
        /// </summary>
        public string Operation
        {
            get { return TreatmentProcess; }
            set { TreatmentProcess = value; }
        }

        /// <summary>
        /// 医嘱（同 AdviceNotice）
        /// </summary>
        public string DoctorAdvice
        {
            get { return AdviceNotice; }
            set { AdviceNotice = value; }
        }

        public DateTime VisitDate { get; set; }
    }
}
