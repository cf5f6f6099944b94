using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 推送欢迎语给患者
    /// </summary>
    [Serializable]
    public class PushWelcomeTextToPatientInfo : BaseModel
    {
        public string AppointmentTypeDept { get; set; }

        public string HospitalAreaName { get; set; }

        public string HospitalCode { get; set; }

        public bool IsPush { get; set; }

        public bool MedicalEnvironment { get; set; }

        public string MpiNo { get; set; }

        public string PatName { get; set; }

        public string ReservationTime { get; set; }

        public string TransferDesc { get; set; }

        public string TransferTitleFirst { get; set; }

        public string TransferTitleSecond { get; set; }

        public string TransferUrlFirst { get; set; }

        public string TransferUrlSecond { get; set; }

        public bool UserPortrait { get; set; }
    }
}
