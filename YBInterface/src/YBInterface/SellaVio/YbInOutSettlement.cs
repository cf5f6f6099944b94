/*
 * Holds the values for one discharge as properties that are each a direct get/set over a private
 * field. Every property except End_date is a string, including values that look numeric or
 * date-like such as Last_balance and Diagnose_date, so callers format and parse them outside this
 * class. No validation, defaults or cross-field rules are applied: unset strings are null and
 * End_date is DateTime.MinValue.
 */
using System;

namespace YBInterface.SellaVio
{
    /// <summary>
    /// 出院登记
    /// </summary>
    public  class YbInOutSettlement
    {
        /// <summary>
        /// The first twenty fields are declared together and exposed by properties further down;
        /// the later fields sit next to their own property.
        /// </summary>
        private string save_flag;
        private string hospital_id;
        private string serial_no;
        /// <summary>
        /// end_date is the only field that isn't a string; an unset value is DateTime.MinValue, not
        /// null.
        /// </summary>
        private DateTime end_date;
        private string indi_id;
        private string end_disease;
        private string end_disease_name;
        private string fin_disease1;
        private string fin_disease2;
        private string fin_info;
        private string staff_id;
        private string staff_name;
        private string treatment_type;
        /// <summary>
        /// Last_balance is text here, while the invoice header holds a double of the same name, so
        /// passing it between them needs parsing, e.g. "12.50" becomes 12.5.
        /// </summary>
        private string last_balance;
        private string acct_pay_scene_value;
        private string diagnose;
        /// <summary>
        /// Diagnose_date is a string here but a DateTime in the invoice header; its text format is
        /// whatever the caller assigns.
        /// </summary>
        private string diagnose_date;
        private string disease_type;
        private string ic_flag;
        private string remark;

        public string Remark
        {
            get { return remark; }
            set { remark = value; }
        }
        private string discharge_summary;

        public string Discharge_summary
        {
            get { return discharge_summary; }
            set { discharge_summary = value; }
        }
        private string diagnostic_prove;

        public string Diagnostic_prove
        {
            get { return diagnostic_prove; }
            set { diagnostic_prove = value; }
        }
        private string diseases_code;

        public string Diseases_code
        {
            get { return diseases_code; }
            set { diseases_code = value; }
        }
        private string ws_gc_flag;

        public string Ws_gc_flag
        {
            get { return ws_gc_flag; }
            set { ws_gc_flag = value; }
        }

        /// <summary>
        /// Save_flag, like the other flags here, is free text; the setter accepts any value,
        /// including null or empty.
        /// </summary>
        public string Save_flag
        {
            get { return save_flag; }
            set { save_flag = value; }
        }
        public string Hospital_id
        {
            get { return hospital_id; }
            set { hospital_id = value; }
        }
        public string Serial_no
        {
            get { return serial_no; }
            set { serial_no = value; }
        }
        public DateTime End_date
        {
            get { return end_date; }
            set { end_date = value; }
        }
        public string Indi_id
        {
            get { return indi_id; }
            set { indi_id = value; }
        }
        public string End_disease
        {
            get { return end_disease; }
            set { end_disease = value; }
        }
        public string End_disease_name
        {
            get { return end_disease_name; }
            set { end_disease_name = value; }
        }
        public string Fin_disease1
        {
            get { return fin_disease1; }
            set { fin_disease1 = value; }
        }
        public string Fin_disease2
        {
            get { return fin_disease2; }
            set { fin_disease2 = value; }
        }
        public string Fin_info
        {
            get { return fin_info; }
            set { fin_info = value; }
        }
        public string Staff_id
        {
            get { return staff_id; }
            set { staff_id = value; }
        }
        public string Staff_name
        {
            get { return staff_name; }
            set { staff_name = value; }
        }
        public string Treatment_type
        {
            get { return treatment_type; }
            set { treatment_type = value; }
        }
        public string Last_balance
        {
            get { return last_balance; }
            set { last_balance = value; }
        }
        public string Acct_pay_scene_value
        {
            get { return acct_pay_scene_value; }
            set { acct_pay_scene_value = value; }
        }
        public string Diagnose
        {
            get { return diagnose; }
            set { diagnose = value; }
        }
        public string Diagnose_date
        {
            get { return diagnose_date; }
            set { diagnose_date = value; }
        }
        public string Disease_type
        {
            get { return disease_type; }
            set { disease_type = value; }
        }
        public string Ic_flag
        {
            get { return ic_flag; }
            set { ic_flag = value; }
        }

    }
}
