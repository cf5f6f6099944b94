using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 门诊会诊模板
    /// </summary>
    [Serializable]
    public class TmpOuConsultation : BaseModel
    {
        public string ConsultationAdvice { get; set; }

        public string ConsultationReason { get; set; }

        public bool IsActive { get; set; }

        public int OperId { get; set; }

        public DateTime OperTime { get; set; }

        public int OrderBy { get; set; }

        public string TmpName { get; set; }
    }
}
