using System;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// 患者查询参数
    /// </summary>
    [Serializable]
    public class PMPatientQuery
    {
        public string Name { get; set; }

        public string Sex { get; set; }

        public string Phone { get; set; }

        public string CardNo { get; set; }

        public string VIPCardNo { get; set; }

        public int StartAge { get; set; }

        public int EndAge { get; set; }

        public int LevelID { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public string CnBookingPurpose { get; set; }

        public int DoctorId { get; set; }

        public int AdviserId { get; set; }

        public int LocationId { get; set; }

        public int FollowStatus { get; set; }

        public string ItemName { get; set; }

        public int TjLocationId { get; set; }

        public int SelectedAttachType { get; set; }
    }
}
