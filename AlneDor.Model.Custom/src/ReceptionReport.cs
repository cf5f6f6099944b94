using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 接诊报表
    /// </summary>
    [Serializable]
    public class ReceptionReport : BaseModel
    {
        public int DoctorId { get; set; }
        public string DoctorName { get; set; }
        public int ReceptionCount { get; set; }
    }
}
