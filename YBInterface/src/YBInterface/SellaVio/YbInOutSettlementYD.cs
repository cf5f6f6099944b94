/*
 * Holds one discharge record with every member of YbInOutSettlement plus ward, bed, doctor,
 * operation, reason and drug-day fields, each a plain get/set over a private field. The two
 * classes share no base type or interface, so code handling both must copy each property by hand.
 * A change to one class is not reflected in the other. Apart from End_date, every property is a
 * string, and nothing validates, converts or defaults any value, so unset strings stay null.
 */
using System;

namespace YBInterface.SellaVio
{
    /// <summary>
    /// 出院登记
    /// </summary>
    public class YbInOutSettlementYD
    {
        /// <summary>
        /// These twenty fields and the four declared with their properties below repeat
        /// YbInOutSettlement member for member; a field added to one class has to be added to the
        /// other for the two to keep the same shape.
        /// </summary>
        private string save_flag;
        private string hospital_id;
        private string serial_no;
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
        private string last_balance;
        private string acct_pay_scene_value;
        private string diagnose;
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
        /// <summary>
        /// End_date is a DateTime and reads as DateTime.MinValue when never set.
        /// </summary>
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
        /// <summary>
        /// Fields from here to the end of the class exist only here, not in YbInOutSettlement.
        /// </summary>
        private string out_dept;

        public string Out_dept
        {
            get { return out_dept; }
            set { out_dept = value; }
        }

        private string out_area;

        public string Out_area
        {
            get { return out_area; }
            set { out_area = value; }
        }
        private string out_area_name;

        public string Out_area_name
        {
            get { return out_area_name; }
            set { out_area_name = value; }
        }
        private string out_bed;

        public string Out_bed
        {
            get { return out_bed; }
            set { out_bed = value; }
        }
        /// <summary>
        /// Doctor_cert_no has the same name and type as in YbInHosInfoYD, but each class holds its
        /// own separate value.
        /// </summary>
        private string doctor_cert_no;

        public string Doctor_cert_no
        {
            get { return doctor_cert_no; }
            set { doctor_cert_no = value; }
        }
        private string fin_doctor;

        public string Fin_doctor
        {
            get { return fin_doctor; }
            set { fin_doctor = value; }
        }
        private string ops_name;

        public string Ops_name
        {
            get { return ops_name; }
            set { ops_name = value; }
        }
        private string outhosp_reason;

        public string Outhosp_reason
        {
            get { return outhosp_reason; }
            set { outhosp_reason = value; }
        }
        /// <summary>
        /// Drug_days is a string, whereas Usage_days on invoice detail lines is an int, so copying
        /// one to the other needs parsing, e.g. "7" becomes 7, and a non-numeric string has no
        /// numeric equivalent.
        /// </summary>
        private string drug_days;

        public string Drug_days
        {
            get { return drug_days; }
            set { drug_days = value; }
        }

    }
}
