/*
 * Holds eighteen string values for one row plus an integer ID. Each value is reachable twice: as a
 * public lowercase field and as a capitalised property over that same field, so a write through
 * either route is seen by the other. No setter validates anything and Fill leaves the reader
 * untouched, so every value must be assigned by the caller. Values such as Last_balance and
 * Reg_date stay text and need parsing before arithmetic or comparison.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using AlneDor.Model;

namespace YBInterface.SellaVio
{
    ///<summary>
    ///表YB_OU_INVOICEDTL2的数据实体
    ///</summary>
    [Serializable]
	public class YbOuInvoicedtl2 : BaseModel
    {
		#region Method

        #region IModel 成员

        public override void Fill(IDataReader dr)
        {
           
        }

        #endregion

        #endregion

        #region Proprety
        /// <summary>
        /// Because the field is public, outside code may read or write it directly instead of
        /// through the property, and under [Serializable] its name is also what a formatter writes.
        /// </summary>
        public string center_id;
        public string Center_id
        {
            get { return center_id; }
            set { center_id = value; }
        }
        public string oper_flag;
        public string Oper_flag
        {
            get { return oper_flag; }
            set { oper_flag = value; }
        }
        public string hospital_id;
        public string Hospital_id
        {
            get { return hospital_id; }
            set { hospital_id = value; }
        }
        public string serial_no;
        public string Serial_no
        {
            get { return serial_no; }
            set { serial_no = value; }
        }
        public string indi_id;
        public string Indi_id
        {
            get { return indi_id; }
            set { indi_id = value; }
        }
        public string treatment_type;
        public string Treatment_type
        {
            get { return treatment_type; }
            set { treatment_type = value; }
        }
        public string reg_staff;
        public string Reg_staff
        {
            get { return reg_staff; }
            set { reg_staff = value; }
        }
        public string reg_man;
        public string Reg_man
        {
            get { return reg_man; }
            set { reg_man = value; }
        }
        public string biz_type;
        public string Biz_type
        {
            get { return biz_type; }
            set { biz_type = value; }
        }
        public string serial_apply;
        public string Serial_apply
        {
            get { return serial_apply; }
            set { serial_apply = value; }
        }
        public string apply_content;
        public string Apply_content
        {
            get { return apply_content; }
            set { apply_content = value; }
        }
        public string apply_hospital;
        public string Apply_hospital
        {
            get { return apply_hospital; }
            set { apply_hospital = value; }
        }
        public string in_disease;
        public string In_disease
        {
            get { return in_disease; }
            set { in_disease = value; }
        }
        public string save_flag;
        public string Save_flag
        {
            get { return save_flag; }
            set { save_flag = value; }
        }
        /// <summary>
        /// Last_balance is a string, so an unset value is null rather than 0, and any sum or
        /// comparison must parse it first.
        /// </summary>
        public string last_balance;
        public string Last_balance
        {
            get { return last_balance; }
            set { last_balance = value; }
        }
        public string in_dept;
        public string In_dept
        {
            get { return in_dept; }
            set { in_dept = value; }
        }
        public string in_dept_name;
        public string In_dept_name
        {
            get { return in_dept_name; }
            set { in_dept_name = value; }
        }
        public string reg_date;
        public string Reg_date
        {
            get { return reg_date; }
            set { reg_date = value; }
        }
        /// <summary>
        /// Unlike the protected ID fields in several sibling classes, this one is public, so ID can
        /// change without going through the override.
        /// </summary>
        public int iD;
        public override int ID
        {
            get { return iD; }
            set { iD = value; }
        }
        #endregion
    }
}
