/*
 * Carries the few values passed to run a settlement as six string properties over private fields,
 * with no validation or defaults, so each unset value is null.
 */
namespace YBInterface.SellaVio
{
    /// <summary>
    /// 执行结算
    /// </summary>
    public  class YbInSettlement
    {
        
        private string hospital_id;
        private string serial_no;
        /// <summary>
        /// The field is spelled lastbalance and exposed as Lastbalance, without the underscore used
        /// for Last_balance in the discharge and invoice classes, so the names don't match when
        /// mapping between them by name.
        /// </summary>
        private string lastbalance;
        private string save_flag;
        private string treatment_type;
        private string end_disease;

        public string End_disease
        {
            get { return end_disease; }
            set { end_disease = value; }
        }

        public string Treatment_type
        {
            get { return treatment_type; }
            set { treatment_type = value; }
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


        public string Lastbalance
        {
            get { return lastbalance; }
            set { lastbalance = value; }
        }

        public string Save_flag
        {
            get { return save_flag; }
            set { save_flag = value; }
        }
    }
}
