/*
 * Carries the parameters for one check or conclusion main page as a serializable data object. Each
 * public property simply reads and writes its own private field, with no validation or derived
 * values, so callers can fill and read it in any order.
 */
using System;

namespace AlneDor.Model.Custom
{ 
    /// <summary>
    /// 体检检查/结论主页面参数
    /// </summary>
    [Serializable]
    public class uspCkMainInfoQry : BaseModel
    {
        /// <summary>
        /// CheckTime and BirthDate have no initializer, so they hold DateTime.MinValue until
        /// assigned.
        /// </summary>
        private System.DateTime _checkTime;
        private int _patId;
        private DateTime _birthDate;
        /// <summary>
        /// Age is stored separately from BirthDate and is never computed from it, so the two can
        /// disagree.
        /// </summary>
        private int _age = 0;
        /// <summary>
        /// String fields start as empty strings rather than null, but their setters still accept
        /// null.
        /// </summary>
        private string _patientName = string.Empty;
        private string _companyName = string.Empty;
        private string _sexName = string.Empty;
        private string _memo = string.Empty;

        public uspCkMainInfoQry() { }


        /// <summary>
        /// 检查日期
        /// </summary>
        public DateTime CheckTime
        {
            get { return _checkTime; }
            set { _checkTime = value; }
        }

        /// <summary>
        /// 姓名
        /// </summary>
        public string PatientName
        {
            get { return _patientName; }
            set { _patientName = value; }
        }

        /// <summary>
        /// 体检号
        /// </summary>
        public int PatId
        {
            get { return _patId; }
            set { _patId = value; }
        }

        /// <summary>
        /// 单位名称
        /// </summary>
        public string CompanyName
        {
            get { return _companyName; }
            set { _companyName = value; }
        }

        /// <summary>
        /// 出生日期
        /// </summary>
        public DateTime BirthDate
        {
            get { return _birthDate; }
            set { _birthDate = value; }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Memo
        {
            get { return _memo; }
            set { _memo = value; }
        }
        /// <summary>
        /// 性别
        /// </summary>
        public string SexName
        {
            get { return _sexName; }
            set { _sexName = value; }
        }
        /// <summary>
        /// 年龄
        /// </summary>
        public int Age
        {
            get { return _age; }
            // Any int is accepted here, including zero or negative values, because there is no
            // range check.
            set { _age = value; }
        }

    }

}
