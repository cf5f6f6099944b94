using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 体检建议
    /// </summary>
    [Serializable]
    public class TjSuggestion : BaseModel
    {
        public int ClassId { get; set; }

        public string Complaint { get; set; }

        public string DiseaseCode { get; set; }

        public string Flag { get; set; }

        public bool IsActive { get; set; }

        public int ModiOperId { get; set; }

        public DateTime ModiTime { get; set; }

        public string Name { get; set; }

        public string PresentHistory { get; set; }

        public string PyCode { get; set; }

        public string Suggestion { get; set; }

        public string WbCode { get; set; }
    }
}
