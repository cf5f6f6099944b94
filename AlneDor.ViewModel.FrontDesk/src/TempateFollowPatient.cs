using System;

namespace AlneDor.ViewModel.FrontDesk
{
    /// <summary>
    /// 随访病人信息处理
    /// </summary>
    [Serializable]
    public class TempateFollowPatient
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public TempateFollowPatient()
        {
            // Both records are created up front so IsRightPhone can read BookingTel on a new
            // instance without a null check on OuHosInfoPatient.
            FollowInfoPatient = new Model.FollowPatient();
            OuHosInfoPatient = new Model.OuHosInfo();
        }
        /// <summary>
        /// 当前判断是否选中发送短信
        /// </summary>
        public bool IsSelectSend { get; set; }

        /// <summary>
        /// 当前手机号是否有效
        /// </summary>
        public bool IsRightPhone
        {
            get
            {
                // Null and empty both count as no phone, so the property gives false.
                if (OuHosInfoPatient.BookingTel != string.Empty && OuHosInfoPatient.BookingTel != null)
                {
                    // There must be exactly 11 characters, none of them surrounding whitespace,
                    // and the text must start with "1". For example, "13800001111" is valid;
                    // "1380000111" has only 10 and is not.
                    if (OuHosInfoPatient.BookingTel.Length == 11 && OuHosInfoPatient.BookingTel.Trim().Length == 11
                    && OuHosInfoPatient.BookingTel.Substring(0, 1) == "1")
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// 随访病人信息
        /// </summary>
        public Model.FollowPatient FollowInfoPatient { get; set; }
        /// <summary>
        /// 预约病人信息
        /// </summary>
        public Model.OuHosInfo OuHosInfoPatient { get; set; }




    }
}
