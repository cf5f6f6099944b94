using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 医联转诊记录
    /// </summary>
    [Serializable]
    public class YlReferralRecord : BaseModel
    {
        public int OperatorId { get; set; }

        public DateTime OperatorTime { get; set; }

        public int OriginaDepartmentId { get; set; }

        public int OriginaDoctorId { get; set; }

        public int OriginalHospitalidId { get; set; }

        public int PatId { get; set; }

        public int ReferralDepartmentId { get; set; }

        public int ReferralDoctorId { get; set; }

        public int ReferralHospitalId { get; set; }

        public string ReferralObjective { get; set; }

        public DateTime ReferralTimeBegin { get; set; }

        public DateTime ReferralTimeEnd { get; set; }

        public string Remarks { get; set; }
    }
}
