using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 回访病人
    /// </summary>
    [Serializable]
    public class uspFollowPatient : BaseModel
    {
        public int MzRegID { get; set; }
        public int LocationID { get; set; }
        public int DoctorID { get; set; }
        public string PatientName { get; set; }
        public DateTime FollowTime { get; set; }
        public string FollowContent { get; set; }
        public int FollowStatus { get; set; }
        public bool IsHideIllness { get; set; }
    }
}
