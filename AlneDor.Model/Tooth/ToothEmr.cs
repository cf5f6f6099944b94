using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 牙科电子病历
    /// </summary>
    [Serializable]
    public class ToothEmr : BaseModel
    {
        public string AdviceNotice { get; set; }

        public string MainInform { get; set; }

        public int MzRegId { get; set; }

        public DateTime OperTime { get; set; }

        public string PersonHistory { get; set; }

        public string SickHist { get; set; }

        public int EMRStatus { get; set; }

        public int EmrStatus { get; set; }

        public bool IsFinish { get; set; }

        public bool IsTemp { get; set; }

        public int ModifierID { get; set; }

        public int PatID { get; set; }
    }
}
