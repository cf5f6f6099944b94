/*
 * Holds one inpatient admission record as a flat set of read/write properties, each a plain
 * get/set over its own private field with no checks, conversion or computed values. Callers fill
 * an instance field by field and read it back. Nothing in the class enforces an order of
 * assignment, required fields or agreement between related fields. Unassigned strings stay null,
 * the two DateTime fields stay DateTime.MinValue, Biz_times and Ic_flag stay 0 and Foregift stays
 * 0.0, so a reader cannot tell an unset number from a real zero.
 */
using System;

namespace YBInterface.SellaVio
{
    /// <summary>
    /// 慈州医保
    /// </summary>
    public class YbInHosInfoYD
    {
        /// <summary>
        /// Each backing field is private and reached only through its matching property, named as
        /// the field with its first letter capitalised. The exceptions are the last three: their
        /// fields carry a leading underscore and their properties keep lowercase names.
        /// </summary>
        private string hospital_id;

        public string Hospital_id
        {
            get { return hospital_id; }
            set { hospital_id = value; }
        }
        private string biz_type;

        public string Biz_type
        {
            get { return biz_type; }
            set { biz_type = value; }
        }
        private string treatment_type;

        public string Treatment_type
        {
            get { return treatment_type; }
            set { treatment_type = value; }
        }
        private string center_id;

        public string Center_id
        {
            get { return center_id; }
            set { center_id = value; }
        }

        /// <summary>
        /// Pers_center_id and Center_id are set independently; the class keeps no rule that they
        /// match or differ.
        /// </summary>
        private string pers_center_id;

        public string Pers_center_id
        {
            get { return pers_center_id; }
            set { pers_center_id = value; }
        }
        private string cert_type;

        public string Cert_type
        {
            get { return cert_type; }
            set { cert_type = value; }
        }
        private string cert_no;

        public string Cert_no
        {
            get { return cert_no; }
            set { cert_no = value; }
        }
        /// <summary>
        /// DateTime is a value type, so Reg_date can't be null; an unset value reads as
        /// DateTime.MinValue rather than being absent.
        /// </summary>
        private DateTime reg_date;

        public DateTime Reg_date
        {
            get { return reg_date; }
            set { reg_date = value; }
        }
        private string reg_staff;

        public string Reg_staff
        {
            get { return reg_staff; }
            set { reg_staff = value; }
        }
        private string reg_man;

        public string Reg_man
        {
            get { return reg_man; }
            set { reg_man = value; }
        }
        private string reg_flag;

        public string Reg_flag
        {
            get { return reg_flag; }
            set { reg_flag = value; }
        }
        private string serial_apply;

        public string Serial_apply
        {
            get { return serial_apply; }
            set { serial_apply = value; }
        }
        private string rela_hospital_id;

        public string Rela_hospital_id
        {
            get { return rela_hospital_id; }
            set { rela_hospital_id = value; }
        }
        private string rela_serial_no;

        public string Rela_serial_no
        {
            get { return rela_serial_no; }
            set { rela_serial_no = value; }
        }
        /// <summary>
        /// Begin_date has the same default as Reg_date, and nothing links the two dates or checks
        /// their order.
        /// </summary>
        private DateTime begin_date;

        public DateTime Begin_date
        {
            get { return begin_date; }
            set { begin_date = value; }
        }
        /// <summary>
        /// Biz_times is an int, so an unset value reads as 0, which looks the same as an explicit
        /// 0.
        /// </summary>
        private int biz_times;

        public int Biz_times
        {
            get { return biz_times; }
            set { biz_times = value; }
        }
        private string in_dept_name;

        public string In_dept_name
        {
            get { return in_dept_name; }
            set { in_dept_name = value; }
        }
        private string in_area;

        public string In_area
        {
            get { return in_area; }
            set { in_area = value; }
        }
        private string in_area_name;

        public string In_area_name
        {
            get { return in_area_name; }
            set { in_area_name = value; }
        }
        private string in_bed;

        public string In_bed
        {
            get { return in_bed; }
            set { in_bed = value; }
        }
        private string bed_type;

        public string Bed_type
        {
            get { return bed_type; }
            set { bed_type = value; }
        }
        private string patient_id;

        public string Patient_id
        {
            get { return patient_id; }
            set { patient_id = value; }
        }
        /// <summary>
        /// Foregift is a double, not a decimal, so amounts are stored as binary fractions; 0.1 is
        /// held as the nearest double, and totals built from it can differ from decimal arithmetic
        /// in the last digits.
        /// </summary>
        private double foregift;

        public double Foregift
        {
            get { return foregift; }
            set { foregift = value; }
        }
        /// <summary>
        /// In_disease, Disease and In_disease1 to In_disease3 are separate strings; setting one
        /// neither fills nor clears another.
        /// </summary>
        private string in_disease;

        public string In_disease
        {
            get { return in_disease; }
            set { in_disease = value; }
        }
        private string disease;

        public string Disease
        {
            get { return disease; }
            set { disease = value; }
        }
        /// <summary>
        /// Ic_flag is an int here but a string in both discharge classes, so moving it between them
        /// needs an explicit conversion, e.g. 1 becomes "1".
        /// </summary>
        private int ic_flag;

        public int Ic_flag
        {
            get { return ic_flag; }
            set { ic_flag = value; }
        }
        private string ic_no;

        public string Ic_no
        {
            get { return ic_no; }
            set { ic_no = value; }
        }
        private string remark;

        public string Remark
        {
            get { return remark; }
            set { remark = value; }
        }

        private string pers_type;

        public string Pers_type
        {
            get { return pers_type; }
            set { pers_type = value; }
        }
        private string disease_no;

        public string Disease_no
        {
            get { return disease_no; }
            set { disease_no = value; }
        }
        private string inhosp_reason;

        public string Inhosp_reason
        {
            get { return inhosp_reason; }
            set { inhosp_reason = value; }
        }
        private string subsidy_type;

        public string Subsidy_type
        {
            get { return subsidy_type; }
            set { subsidy_type = value; }
        }
        private string in_disease1;

        public string In_disease1
        {
            get { return in_disease1; }
            set { in_disease1 = value; }
        }
        private string in_disease2;

        public string In_disease2
        {
            get { return in_disease2; }
            set { in_disease2 = value; }
        }
        private string in_disease3;

        public string In_disease3
        {
            get { return in_disease3; }
            set { in_disease3 = value; }
        }
        private string doctor_cert_no;

        public string Doctor_cert_no
        {
            get { return doctor_cert_no; }
            set { doctor_cert_no = value; }
        }
        private string doctor;

        public string Doctor
        {
            get { return doctor; }
            set { doctor = value; }
        }
        /// <summary>
        /// Indi_id, Patient_id and Cert_no are separate strings; the class never checks that they
        /// describe the same person.
        /// </summary>
        private string indi_id;

        public string Indi_id
        {
            get { return indi_id; }
            set { indi_id = value; }
        }
        private string in_dept;

        public string In_dept
        {
            get { return in_dept; }
            set { in_dept = value; }
        }
        private string inhosp_type;

        public string Inhosp_type
        {
            get { return inhosp_type; }
            set { inhosp_type = value; }
        }
        private string ws_gc_flag;

        public string Ws_gc_flag
        {
            get { return ws_gc_flag; }
            set { ws_gc_flag = value; }
        }
        /// <summary>
        /// 学生证
        /// </summary>
        private string _xse;

        /// <summary>
        /// xse, xse_birth and injury_borth_sn are lowercase, unlike every other property in the
        /// class, so any case-sensitive lookup by property name must use them exactly as spelled.
        /// </summary>
        public string xse {
            get { return _xse; }
            set { _xse = value; }
        }
        /// <summary>
        /// 学生的出生证编号
        /// </summary>
        private string _xse_birth;

        public string xse_birth {
            get { return _xse_birth; }
            set { _xse_birth = value; }
        }
        /// <summary>
        /// 工伤出生证号
        /// </summary>
        private string _injury_borth_sn;

        /// <summary>
        /// injury_borth_sn keeps this exact spelling as its public name; renaming it changes the
        /// member that callers read and write.
        /// </summary>
        public string injury_borth_sn {
            get { return _injury_borth_sn; }
            set { _injury_borth_sn = value; }
        }



    }
}
