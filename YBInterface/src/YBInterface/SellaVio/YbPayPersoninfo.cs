/*
 * Holds one record of person and hospital-stay details as plain string properties, on a class
 * derived from BaseModel. Each property reads and writes its own private backing field with no
 * conversion or checks, so any value, null included, is kept exactly as given. No property depends
 * on another, so callers can set them in any order and read them back unchanged.
 */
using System.Data;
using AlneDor.Model;

namespace YBInterface.SellaVio
{
    public class YbPayPersoninfo : BaseModel
    {
        /// <summary>
        /// Every field below follows the same pattern: a private string and a public property whose
        /// getter and setter only pass the value through.
        /// </summary>
        private string indi_id;
        public string Indi_id
        {    
            get { return indi_id; }
            set { indi_id = value; }
        }
        private string name;
        public string Name
        {   
            get { return name; }
            set { name = value; }
        }
        private string sex;
        public string Sex
        {  
            get { return sex; }
            set { sex = value; }
        }
        /// <summary>
        /// Birthday is a string, not a DateTime, so no date format is checked here and any parsing
        /// is left to the code that reads it.
        /// </summary>
        private string birthday;
        public string Birthday
        {   
            get { return birthday; }
            set { birthday = value; }
        }
        private string ic_no;
        public string Ic_no
        {   
            get { return ic_no; }
            set { ic_no = value; }
        }
        private string idcard;
        public string Idcard
        {   
            get { return idcard; }
            set { idcard = value; }
        }
        private string pers_name;
        public string Pers_name
        {  
            get { return pers_name; }
            set { pers_name = value; }
        }
        private string office_grade;
        public string Office_grade
        {
            get { return office_grade; }
            set { office_grade = value; }
        }
        private string official_name;
        public string Official_name
        {
            get { return official_name; }
            set { official_name = value; }
        }
        private string patient_id;
        public string Patient_id
        {
            get { return patient_id; }
            set { patient_id = value; }
        }
        private string hospital_name;
        public string Hospital_name
        {
            get { return hospital_name; }
            set { hospital_name = value; }
        }
        private string hosp_level_name;
        public string Hosp_level_name
        {
            get { return hosp_level_name; }
            set { hosp_level_name = value; }
        }
        private string hosp_grade_name;
        public string Hosp_grade_name
        {
            get { return hosp_grade_name; }
            set { hosp_grade_name = value; }
        }
        private string corp_name;
        public string Corp_name
        {
            get { return corp_name; }
            set { corp_name = value; }
        }
        private string in_disease;
        public string In_disease
        {
            get { return in_disease; }
            set { in_disease = value; }
        }
        private string fin_disease;
        public string Fin_disease
        {
            get { return fin_disease; }
            set { fin_disease = value; }
        }
        /// <summary>
        /// Begin_date and End_date are separate strings, and nothing here keeps Begin_date before
        /// End_date or ties Days to the gap between them.
        /// </summary>
        private string begin_date;
        public string Begin_date
        {
            get { return begin_date; }
            set { begin_date = value; }
        }
         private string end_date;
        public string End_date
        {
            get { return end_date; }
            set { end_date = value; }
        }
        /// <summary>
        /// Days is text, so a value such as "3" must be parsed before any arithmetic, and a
        /// non-numeric value is stored unchanged.
        /// </summary>
        private string days;
        public string Days
        {
            get { return days; }
            set { days = value; }
        }
        private string in_dept_name;
        public string In_dept_name
        {
            get { return in_dept_name; }
            set { in_dept_name = value; }
        }
        /// <summary>
        /// Treatment_type and Treatment_name are set independently, and nothing here keeps the name
        /// matched to the type.
        /// </summary>
        private string treatment_type;
        public string Treatment_type
        {
            get { return treatment_type; }
            set { treatment_type = value; }
        }
        private string treatment_name;
        public string Treatment_name
        {
            get { return treatment_name; }
            set { treatment_name = value; }
        }

         public void Fill(IDataReader dr)
         {
         }

    }
}
