using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 体检项目结果
    /// </summary>
    [Serializable]
    public class uspTjItemRecordResult : BaseModel
    {
        public string DoctorName { get; set; }
        public int GroupItemID { get; set; }
        public bool IsApproval { get; set; }
        public bool IsCharge { get; set; }
        public bool IsCheckLocation { get; set; }
        public bool IsGroup { get; set; }
        public bool IsOver { get; set; }
        public int mzRegID { get; set; }
        public DateTime OperTime { get; set; }
        public int OuRecipeDtlID { get; set; }
        public string Suggestion { get; set; }
        public string Summary { get; set; }
        public DateTime SummaryOperTime { get; set; }
        public int TjLocationID { get; set; }
        public string TjLocationName { get; set; }
        public string TjResult { get; set; }
        public int TjResultLevel { get; set; }
        public bool IsHideIllness { get; set; }
    }
}
