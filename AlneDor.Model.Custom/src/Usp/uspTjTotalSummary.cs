using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 总检报告单头数据
    /// </summary>
    [Serializable]
    public class uspTjTotalSummary : BaseModel
    {
        public string AgeString { get; set; }
        public string CardNo { get; set; }
        public bool IsTjOver { get; set; }
        public int MZRegID { get; set; }
        public string PatientName { get; set; }
        public string PreventingSuggestion { get; set; }
        public DateTime RegTime { get; set; }
        public string Sex { get; set; }
        public string TotalDiagnosis { get; set; }
        public string ZjDoctorName { get; set; }
        public DateTime ZjOperTime { get; set; }
        public string ZjSummary { get; set; }
    }
}
