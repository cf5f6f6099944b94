using System;
using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 模板类 待回访病人列表
    /// </summary>
    [Serializable]
    public class TempateFollowPatient 
    {
        /// <summary>
        /// 构造
        /// </summary>
        public TempateFollowPatient()
        {
            // Both parts are created up front so that IsRightPhone and bindings can read them on a
            // new row without null checks.
            this.FollowInfoPatient 
                = new FollowPatient();

            this.OuHosInfoPatient
                = new OuHosInfo();
        }

        /// <summary>
        /// 是否选择该条知识
        /// </summary>
        bool isSelectSend;

        /// <summary>
        /// 是否选择该条数据
        /// </summary>
        public bool IsSelectSend
        {
            set { isSelectSend = value; }
            get { return isSelectSend; }
        }

        /// <summary>
        /// 表示手机号码是否正确
        /// </summary>
        public bool IsRightPhone
        {
            get
            {
                // Only BookingTel is checked; the FollowInfoPatient record plays no part in phone
                // validity.
                if (OuHosInfoPatient.BookingTel == string.Empty 
                    || OuHosInfoPatient.BookingTel == null)
                {
                    return false;
                }

                // A valid number has exactly 11 characters and starts with "1", e.g.
                // "13812345678". The first character is read untrimmed and the trimmed length must
                // be 11 too, so a value with a leading or trailing space fails.
                if (OuHosInfoPatient.BookingTel.Length == 11 && OuHosInfoPatient.BookingTel.Trim().Length == 11
                    && OuHosInfoPatient.BookingTel.Substring(0, 1) == "1")
                {
                    return true;
                }
                else return false;
            }
        }

        /// <summary>
        /// 随访病人档案信息
        /// </summary>
        public FollowPatient FollowInfoPatient { get; set; }

        /// <summary>
        /// 病人信息
        /// </summary>
        public OuHosInfo OuHosInfoPatient { get; set; }

   



    }
}
