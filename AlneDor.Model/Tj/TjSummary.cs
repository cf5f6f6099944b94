using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 体检总结
    /// </summary>
    [Serializable]
    public class TjSummary : BaseModel
    {
        public string CAnalysis { get; set; }

        public int DoctorId { get; set; }

        public bool IsOver { get; set; }

        public int ItemID { get; set; }

        public int MzRegId { get; set; }

        public int MzRegID
        {
            get { return MzRegId; }
            set { MzRegId = value; }
        }

        public int OperId { get; set; }

        public DateTime OperTime { get; set; }

        public int PatID { get; set; }

        public DateTime SaveTime { get; set; }

        public string Suggestion { get; set; }

        public string Summary { get; set; }

        public int TjLocationID { get; set; }
    }
}
