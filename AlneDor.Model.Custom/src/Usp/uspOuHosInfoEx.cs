using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 门诊挂号排队信息
    /// </summary>
    [Serializable]
    public class uspOuHosInfoEx : BaseModel
    {
        public int DiagRoomId { get; set; }
        public string DiagRoomName { get; set; }
        public int DoctorID { get; set; }
        public string DoctorName { get; set; }
        public bool IsHideIllness { get; set; }
        public bool IsVoice { get; set; }
        public string LongTime { get; set; }
        public int MzRegID { get; set; }
        public string PatientName { get; set; }
        public int PatNo { get; set; }
        public DateTime QueryTime { get; set; }
        public DateTime RegTime { get; set; }
        public string TimeBegin { get; set; }
        public string TimeEnd { get; set; }
    }
}
