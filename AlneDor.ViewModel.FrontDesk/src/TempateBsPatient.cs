using System;
using AlneDor.Model.Custom;

namespace AlneDor.ViewModel.FrontDesk
{
    /// <summary>
    /// 病人信息处理
    /// </summary>
    [Serializable]
    public class TempateBsPatient
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public TempateBsPatient()
        {
            // The patient record is created in the constructor so IsRightPhone can read Phone
            // straight after construction.
            BsInfoPatient = new UspPatientQry();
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
                // A missing or empty phone number is reported as invalid.
                if (BsInfoPatient.Phone != string.Empty && BsInfoPatient.Phone != null)
                {
                    // There must be exactly 11 characters, none of them surrounding whitespace,
                    // and the text must start with "1". For example, "13800001111" passes.
                    if (BsInfoPatient.Phone.Length == 11 && BsInfoPatient.Phone.Trim().Length == 11
                    && BsInfoPatient.Phone.Substring(0, 1) == "1")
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
        /// 病人信息
        /// </summary>
        public UspPatientQry BsInfoPatient { get; set; }
    }
}
