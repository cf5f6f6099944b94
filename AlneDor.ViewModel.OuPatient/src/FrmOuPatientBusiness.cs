using System.Collections.Generic;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.WebInterface;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 门诊预约的短信与微信推送
    /// </summary>
    public static class FrmOuPatientBusiness
    {
        /// <summary>
        /// 发送预约短信
        /// </summary>
        public static ReturnValue SendBookingShortMessage(string phone, string content)
        {
            return CommonServices.SendMessage(phone, content, UserProfiles.LocationName);
        }

        /// <summary>
        /// 向病人微信推送预约欢迎用语（需推送的逐条发送）
        /// </summary>
        public static List<ReturnValue> PushWelComeTextToPatientInfo(List<PushWelcomeTextToPatientInfo> list)
        {
            List<ReturnValue> results = new List<ReturnValue>();
            UserInterface userInterface = new UserInterface();
            foreach (PushWelcomeTextToPatientInfo item in list)
            {
                if (item.IsPush)
                    results.Add(userInterface.NoticeToWx(item.MpiNo, string.Format("{0}，您已预约{1}，时间：{2}", item.PatName, item.HospitalAreaName, item.ReservationTime)));
            }
            return results;
        }
    }
}
