using System;
using AlneDor.Model;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 模板类 预约挂号病人待回访列表
    /// </summary>
    [Serializable]
    public class TempateUspPreRegInfoQry 
    {
        /// <summary>
        /// 构造
        /// </summary>
        public TempateUspPreRegInfoQry()
        {
            // The row starts with an empty record so that IsRightPhone and GetObjectString have
            // something to read before real data is assigned.
            this.OuHosInfoPatient 
                = new Model.Custom.UspPreRegInfoQry();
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
                // An empty or null Mobile returns false before the length and first-digit tests.
                if (OuHosInfoPatient.Mobile == string.Empty || OuHosInfoPatient.Mobile == null)
                {
                    return false;
                }
                // Exactly 11 characters starting with "1" counts as valid, e.g. "13912345678".
                // The first-digit test reads the untrimmed first character and the trimmed length
                // must be 11 too, so leading or trailing spaces make the number invalid.
                if (OuHosInfoPatient.Mobile.Length == 11 && OuHosInfoPatient.Mobile.Trim().Length == 11 && OuHosInfoPatient.Mobile.Substring(0, 1) == "1")
                {
                    return true;
                }
                else return false;
            }
        }

        /// <summary>
        /// 门诊预约挂号信息
        /// </summary>
        Model.Custom.UspPreRegInfoQry ouHosInfoPatient;

        /// <summary>
        /// 门诊预约挂号信息
        /// </summary>
        public Model.Custom.UspPreRegInfoQry OuHosInfoPatient
        {
            set { ouHosInfoPatient = value; }
            get { return ouHosInfoPatient; }
        }

        /// <summary>
        /// 获取所选病人的信息
        /// </summary>
        /// <param name="ouHosInfoPatient"></param>
        /// <returns></returns>
        public string GetObjectString(Model.Custom.UspPreRegInfoQry ouHosInfoPatient)
        {
            string text = "";
            if (ouHosInfoPatient != null)
            {
                string sex = ouHosInfoPatient.PatSex;
                // Sex codes M, F and O become display words. Any other code, including null, is
                // printed unchanged.
                if (sex == "M") sex = "男";
                else if (sex == "F") sex = "女";
                else if (sex == "O") sex = "未填";
                // The fields are tab-separated in a fixed order: name, sex, age, mobile, doctor,
                // booking date, time span. The date part prints through its default ToString, so
                // it includes a zero time.
                text = ouHosInfoPatient.PatName + "\t" +
                                            sex + "\t" +
                                          ouHosInfoPatient.AgeString + "\t" +
                                          ouHosInfoPatient.Mobile + "\t" +
                                        ouHosInfoPatient.DoctorName + "\t" +
                                        ouHosInfoPatient.PreRegTime.Date + "\t" +
                                        ouHosInfoPatient.PreRegTimeSpan;
            }

            return text;
        }
    }
}
