using System;
using AlneDor.Model.Custom;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 关怀短信类 病人信息
    /// </summary>
    [Serializable]
    public class PatientTempate 
    {
        /// <summary>
        /// 构造
        /// </summary>
        public PatientTempate()
        {
            // The query object is created here so that IsRightPhone can read Mobile on a new row;
            // assigning null to PatientQry later would make IsRightPhone throw.
            this.PatientQry
                = new Model.Custom.uspPatientQry();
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
                // A null or empty mobile returns false before Length or Substring is used.
                if (PatientQry.Mobile == string.Empty || PatientQry.Mobile == null)
                {
                    return false;
                }
                // This is the same 11-character, leading-"1" rule as the other row types. The
                // first-digit test reads the untrimmed first character and the trimmed length must
                // be 11 too, so leading or trailing spaces make the number invalid.
                if (PatientQry.Mobile.Length == 11 && PatientQry.Mobile.Trim().Length == 11 && PatientQry.Mobile.Substring(0, 1) == "1")
                {
                    return true;
                }
                else return false;
            }
        }

        /// <summary>
        /// 病人信息
        /// </summary>
        uspPatientQry patientQry;

        /// <summary>
        /// 病人信息
        /// </summary>
        public uspPatientQry PatientQry
        {
            set { patientQry = value; }
            get  { return patientQry; }
        }

        
    }
}
