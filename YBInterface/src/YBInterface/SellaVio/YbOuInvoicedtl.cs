/*
 * Holds the string values of one record, mostly as public fields that are wrapped one-to-one by
 * get/set properties with no conversion or checks. Because most fields are themselves public, code
 * can change a value through either the field or its property, and both see the same storage. Four
 * fields are protected, so outside code reaches them only through their properties, while two
 * underscore-prefixed fields are public. ID is backed by a public field, and Fill leaves every
 * field as it was.
 */
using System.Data;
using System.Windows.Forms;
using AlneDor.Model;

namespace YBInterface.SellaVio
{
    /// <summary>
    /// 门诊处方信息类
    /// </summary>
    public class YbOuInvoicedtl : BaseModel
    {
        #region Model
        /// <summary>
        /// Each of these public fields is the storage behind the same-named property below
        /// (center_id behind Center_id, and so on), so writing either form changes what the other
        /// returns; all start as null.
        /// </summary>
        public string center_id, oper_flag, hospital_id, indi_id, biz_type, treatment_type, reg_staff, reg_man,
            diagnose_date, hos_biz_serial, diagnose, in_disease_name, save_flag, last_balance,
            recipe_no, doctor_no, doctor_name, note, bill_no, corp_id, corp_name, fee_batch, birthday,
            ic_flag, ic_no, idcard, in_area, in_area_name, in_dept, in_dept_name, in_disease, name,
            office_grade, patient_flag, patient_id, pers_type;
        /// <summary>
        /// These protected fields can be written directly only in this class and its subclasses;
        /// other code must go through Serial_no, Serial_apply, Reg_flag or Sex.
        /// </summary>
        protected string _serial_no, serial_apply, _reg_flag, _sex;
        /// <summary>
        /// Unlike the protected underscore-prefixed fields, _reg_date and _query_flag are public,
        /// so any code can set them without going through Reg_date or Query_flag.
        /// </summary>
        public string _reg_date, _query_flag;

        #region 属性

        public string Center_id
        {
            get { return center_id; }
            set { center_id = value; }
        }

        public string Oper_flag
        {
            get { return oper_flag; }
            set { oper_flag = value; }
        }

        public string Serial_apply
        {
            get { return serial_apply; }
            set { serial_apply = value; }
        }

        public string Hospital_id
        {
            get { return hospital_id; }
            set { hospital_id = value; }
        }

        public string Indi_id
        {
            get { return indi_id; }
            set { indi_id = value; }
        }

        public string Biz_type
        {
            get { return biz_type; }
            set { biz_type = value; }
        }

        public string Treatment_type
        {
            get { return treatment_type; }
            set { treatment_type = value; }
        }

        public string Reg_staff
        {
            get { return reg_staff; }
            set { reg_staff = value; }
        }

        public string Reg_man
        {
            get { return reg_man; }
            set { reg_man = value; }
        }

        /// <summary>
        /// Diagnose_date, like Birthday and Reg_date, is kept as a string, so no date format is
        /// checked or normalized.
        /// </summary>
        public string Diagnose_date
        {
            get { return diagnose_date; }
            set { diagnose_date = value; }
        }

        public string Hos_biz_serial
        {
            get { return hos_biz_serial; }
            set { hos_biz_serial = value; }
        }

        public string Diagnose
        {
            get { return diagnose; }
            set { diagnose = value; }
        }

        public string In_disease_name
        {
            get { return in_disease_name; }
            set { in_disease_name = value; }
        }

        public string Save_flag
        {
            get { return save_flag; }
            set { save_flag = value; }
        }

        /// <summary>
        /// Last_balance is text; an amount such as "100.00" must be parsed before it is used in any
        /// arithmetic.
        /// </summary>
        public string Last_balance
        {
            get { return last_balance; }
            set { last_balance = value; }
        }

        public string Recipe_no
        {
            get { return recipe_no; }
            set { recipe_no = value; }
        }

        public string Doctor_no
        {
            get { return doctor_no; }
            set { doctor_no = value; }
        }

        public string Doctor_name
        {
            get { return doctor_name; }
            set { doctor_name = value; }
        }

        public string Note
        {
            get { return note; }
            set { note = value; }
        }

        public string Bill_no
        {
            get { return bill_no; }
            set { bill_no = value; }
        }

        public string Corp_id
        {
            get { return corp_id; }
            set { corp_id = value; }
        }

        public string Corp_name
        {
            get { return corp_name; }
            set { corp_name = value; }
        }

        public string Fee_batch
        {
            get { return fee_batch; }
            set { fee_batch = value; }
        }

        public string Birthday
        {
            get { return birthday; }
            set { birthday = value; }
        }

        public string Ic_flag
        {
            get { return ic_flag; }
            set { ic_flag = value; }
        }

        public string Ic_no
        {
            get { return ic_no; }
            set { ic_no = value; }
        }

        public string Idcard
        {
            get { return idcard; }
            set { idcard = value; }
        }

        public string In_area
        {
            get { return in_area; }
            set { in_area = value; }
        }

        public string In_area_name
        {
            get { return in_area_name; }
            set { in_area_name = value; }
        }

        public string In_dept
        {
            get { return in_dept; }
            set { in_dept = value; }
        }

        public string In_dept_name
        {
            get { return in_dept_name; }
            set { in_dept_name = value; }
        }

        /// <summary>
        /// In_disease and In_disease_name are set independently, and nothing keeps the name
        /// matching the code.
        /// </summary>
        public string In_disease
        {
            get { return in_disease; }
            set { in_disease = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Office_grade
        {
            get { return office_grade; }
            set { office_grade = value; }
        }

        public string Patient_flag
        {
            get { return patient_flag; }
            set { patient_flag = value; }
        }

        public string Patient_id
        {
            get { return patient_id; }
            set { patient_id = value; }
        }

        public string Pers_type
        {
            get { return pers_type; }
            set { pers_type = value; }
        }

        /// <summary>
        /// 流水号
        /// </summary>
        public string Serial_no
        {
            // A subclass that assigns _serial_no directly changes what Serial_no returns, because
            // both use the same field.
            get { return _serial_no; }
            set { _serial_no = value; }
        }
        /// <summary>
        /// 挂号标志
        /// </summary>
        public string Reg_flag
        {
            get { return _reg_flag; }
            set { _reg_flag = value; }
        }
        /// <summary>
        /// 性别
        /// </summary>
        public string Sex
        {
            get { return _sex; }
            set { _sex = value; }
        }
        /// <summary>
        /// 挂号日期
        /// </summary>
        public string Reg_date
        {
            get { return _reg_date; }
            set { _reg_date = value; }
        }
        /// <summary>
        /// 读取标志
        /// </summary>
        public string Query_flag
        {
            get { return _query_flag; }
            set { _query_flag = value; }
        }

        #endregion
        #endregion Model

        /// <summary>
        /// _iD is public, so assigning it directly or through ID has the same effect; it starts at
        /// 0.
        /// </summary>
        public int _iD;
        /// <summary>
        /// Unlike models whose ID is fixed, this override stores whatever value is assigned and
        /// returns it unchanged.
        /// </summary>
        public override int ID
        {
            get
            {
                return _iD;
            }
            set
            {
                _iD = value;
            }
        }

        /// <summary>
        /// Fill reads nothing from the data reader, so every field keeps its current value; data
        /// reaches this object only through its fields and properties.
        /// </summary>
        public override void Fill(IDataReader dr)
        {
            
        }


    }
}
