/*
 * Holds the header of a visit request as plain strings: eighteen protected fields, each wrapped by
 * a public property that reads and writes it with no conversion, check or default. Nothing links
 * the fields to one another, so a caller fills whichever properties a request needs and reads them
 * back unchanged, and an unset property reads as null. Fill accepts a data reader but leaves every
 * field as it was, so values enter only through the properties or through a subclass writing the
 * fields.
 */
using System.Data;
using AlneDor.Model;

namespace YBInterface.SellaVio
{
    /// <summary>
    /// 联network看病传入参数类
    /// </summary>
    public class YbTMOuinvoice : BaseModel
    {
        /// <summary>
        /// Fields are protected, so subclasses can set them directly without the property setters.
        /// </summary>
        protected string _center_id;
        protected string _hospital_id;
        protected string _indi_id;
        /// <summary>
        /// Business type and treatment type are codes kept as strings; no set of allowed values is
        /// checked when they are assigned.
        /// </summary>
        protected string _biz_type;
        protected string _treatment_type;
        /// <summary>
        /// Staff code and staff name are two separate fields, and nothing keeps them in step.
        /// </summary>
        protected string _reg_staff;
        protected string _reg_man;
        /// <summary>
        /// Diagnosis date is kept as a string, unlike the DateTime dates in the detail classes, so
        /// its format depends on whoever fills it.
        /// </summary>
        protected string _diagnose_date;
        /// <summary>
        /// Diagnosis and admission disease name are set independently of each other, so one can be
        /// filled while the other stays null.
        /// </summary>
        protected string _diagnose;
        protected string _in_disease_name;
        /// <summary>
        /// The save flag is a string, so "0", an empty string and null are three different values
        /// to any comparison a caller makes.
        /// </summary>
        protected string _save_flag;
        protected string _last_balance;
        protected string _recipe_no;
        protected string _doctor_no;
        protected string _doctor_name;
        protected string _note;
        /// <summary>
        /// Shares its name with Serial_apply on the saved detail classes, but nothing in this class
        /// copies the value to or from them.
        /// </summary>
        protected string _serial_apply;
        protected string _bill_no;

        /// <summary>
        /// Every property below only passes through to its field, so setting one never changes
        /// another, and a value a subclass writes to the field is returned at once by the property.
        /// </summary>
        public string Center_id
        {
            get
            {
                return _center_id;
            }
            set
            {
                _center_id = value;
            }
        }
        public string Hospital_id
        {
            get
            {
                return _hospital_id;
            }
            set
            {
                _hospital_id = value;
            }
        }
        public string Indi_id
        {
            get
            {
                return _indi_id;
            }
            set
            {
                _indi_id = value;
            }
        }
        public string Biz_type
        {
            get
            {
                return _biz_type;
            }
            set
            {
                _biz_type = value;
            }
        }
        public string Treatment_type
        {
            get
            {
                return _treatment_type;
            }
            set
            {
                _treatment_type = value;
            }
        }
        public string Reg_staff
        {
            get
            {
                return _reg_staff;
            }
            set
            {
                _reg_staff = value;
            }
        }
        public string Reg_man
        {
            get
            {
                return _reg_man;
            }
            set
            {
                _reg_man = value;
            }
        }
        public string Diagnose_date
        {
            get
            {
                return _diagnose_date;
            }
            set
            {
                _diagnose_date = value;
            }
        }
        public string Diagnose
        {
            get
            {
                return _diagnose;
            }
            set
            {
                _diagnose = value;
            }
        }
        public string In_disease_name
        {
            get
            {
                return _in_disease_name;
            }
            set
            {
                _in_disease_name = value;
            }
        }
        public string Save_flag
        {
            get
            {
                return _save_flag;
            }
            set
            {
                _save_flag = value;
            }
        }
        /// <summary>
        /// Previous balance is held as text; converting it to a number is left to the caller.
        /// </summary>
        public string Last_balance
        {
            get
            {
                return _last_balance;
            }
            set
            {
                _last_balance = value;
            }
        }
        public string Recipe_no
        {
            get
            {
                return _recipe_no;
            }
            set
            {
                _recipe_no = value;
            }
        }
        /// <summary>
        /// Doctor code and doctor name are stored apart, and nothing checks that they belong to the
        /// same doctor.
        /// </summary>
        public string Doctor_no
        {
            get
            {
                return _doctor_no;
            }
            set
            {
                _doctor_no = value;
            }
        }
        public string Doctor_name
        {
            get
            {
                return _doctor_name;
            }
            set
            {
                _doctor_name = value;
            }
        }
        public string Note
        {
            get
            {
                return _note;
            }
            set
            {
                _note = value;
            }
        }
        public string Serial_apply
        {
            get
            {
                return _serial_apply;
            }
            set
            {
                _serial_apply = value;
            }
        }
        /// <summary>
        /// Bill number is free text, with no format or length check on assignment.
        /// </summary>
        public string Bill_no
        {
            get
            {
                return _bill_no;
            }
            set
            {
                _bill_no = value;
            }
        }

        /// <summary>
        /// Takes a reader but does nothing, so values must be set through the properties.
        /// </summary>
        public void Fill(IDataReader dr)
        {
           
        }
    }
}
