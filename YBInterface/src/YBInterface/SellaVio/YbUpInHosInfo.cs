/*
 * Carries the values sent for a hospital admission registration as plain properties. Unlike the
 * other classes in this namespace, it does not derive from BaseModel. Each private field is
 * declared directly above the property that wraps it, and no accessor converts, validates or
 * cross-checks anything.
 */
using System;
using AlneDor.Model;

namespace YBInterface.SellaVio
{
    /// <summary>
    /// 医保入院登记传入参数类
    /// </summary>
    public class YbUpInHosInfo
    {

        private string hospital_id;
        /// <summary>
        /// 定点医院编码，在卫生医保局未建库前先用简写表示
        /// </summary>
        public string Hospital_id
        {
            get { return hospital_id; }
            set { hospital_id = value; }
        }
        private string serial_no;
        /// <summary>
        /// 住院号
        /// </summary>
        public string Serial_no
        {
            get { return serial_no; }
            set { serial_no = value; }
        }
        private string indi_id;
        /// <summary>
        /// 个人编号
        /// </summary>
        public string Indi_id
        {
            get { return indi_id; }
            set { indi_id = value; }
        }
        private string biz_type;
        /// <summary>
        /// 交易类型
        /// </summary>
        public string Biz_type
        {
            get { return biz_type; }
            set { biz_type = value; }
        }
        private string reg_staff;
        /// <summary>
        /// 登记人qf_yb.f_userlogin
        /// </summary>
        public string Reg_staff
        {
            get { return reg_staff; }
            set { reg_staff = value; }
        }
        private string reg_man;
        /// <summary>
        /// 登记人
        /// </summary>
        public string Reg_man
        {
            get { return reg_man; }
            set { reg_man = value; }
        }
        /// <summary>
        /// The only non-string field. If it is never assigned, it holds default(DateTime), which is
        /// DateTime.MinValue, rather than null.
        /// </summary>
        private DateTime begin_date;
        /// <summary>
        /// 入院日期
        /// </summary>
        public DateTime Begin_date
        {
            get { return begin_date; }
            set { begin_date = value; }
        }
        /// <summary>
        /// In_dept and In_dept_name share one summary label, but they are stored separately and are
        /// never derived from one another.
        /// </summary>
        private string in_dept;
        /// <summary>
        /// 入院科室
        /// </summary>
        public string In_dept
        {
            get { return in_dept; }
            set { in_dept = value; }
        }

        private string in_dept_name;

        /// <summary>
        /// 入院科室
        /// </summary>
        public string In_dept_name
        {
            get { return in_dept_name; }
            set { in_dept_name = value; }
        }
        private string in_bed;
        /// <summary>
        /// 入院床位
        /// </summary>
        public string In_bed
        {
            get { return in_bed; }
            set { in_bed = value; }
        }
        private string bed_type;
        /// <summary>
        /// 病床类型
        /// </summary>
        public string Bed_type
        {
            get { return bed_type; }
            set { bed_type = value; }
        }
        /// <summary>
        /// Patient_id and Old_patient_id are independent. Setting one never fills in the other.
        /// </summary>
        private string patient_id;
        /// <summary>
        /// 病历号
        /// </summary>
        public string Patient_id
        {
            get { return patient_id; }
            set { patient_id = value; }
        }
        private string old_patient_id;
        /// <summary>
        /// 原规格病历号
        /// </summary>
        public string Old_patient_id
        {
            get { return old_patient_id; }
            set { old_patient_id = value; }
        }
        /// <summary>
        /// Kept apart from the disease field below. Both accept any text.
        /// </summary>
        private string in_disease;
        /// <summary>
        /// 入院诊断
        /// </summary>
        public string In_disease
        {
            get { return in_disease; }
            set { in_disease = value; }
        }
        private string disease;
        /// <summary>
        /// 入院病症
        /// </summary>
        public string Disease
        {
            get { return disease; }
            set { disease = value; }
        }
    }
}
