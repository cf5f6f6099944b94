using System;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 模板类 基础信息-短信模板
    /// </summary>
    [Serializable]
    public class TempateBsPatient
    {
        /// <summary>
        /// 构造
        /// </summary>
        public TempateBsPatient()
        {
            // Each row starts with an empty query object, so IsRightPhone can read Phone without a
            // null check on BsInfoPatient unless a caller later sets it to null.
            this.BsInfoPatient 
                = new Model.Custom.UspPatientQry();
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
                // A null or empty phone is not a valid number, and checking it here keeps the
                // later Length and Substring calls from failing.
                if (BsInfoPatient.Phone == string.Empty || BsInfoPatient.Phone == null)
                {
                    return false;
                }
                // Length counts any spaces, and the first-digit test reads the untrimmed first
                // character, so " 1381234567" (11 chars with a leading space) is not valid; the
                // trimmed length must be 11 too, so "1381234567 " is not valid either.
                if (BsInfoPatient.Phone.Length == 11 && BsInfoPatient.Phone.Trim().Length == 11 && BsInfoPatient.Phone.Substring(0, 1) == "1")
                {
                    return true;
                }
                else return false;
            }
        }

        /// <summary>
        /// 病人码表信息
        /// </summary>
        Model.Custom.UspPatientQry bsInfoPatient;

        /// <summary>
        /// 病人码表信息
        /// </summary>
        public Model.Custom.UspPatientQry BsInfoPatient
        {
            set { bsInfoPatient = value; }
            get { return bsInfoPatient; }
        }


    }
}
