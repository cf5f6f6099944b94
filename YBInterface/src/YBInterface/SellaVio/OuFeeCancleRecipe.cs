namespace YBInterface.SellaVio
{
    /// <summary>
    /// 处方主表
    /// </summary>
    public class OuFeeCancleRecipe
    {
        /// <summary>
        /// 统筹区编号
        /// </summary>
        private string _center_id;

        /// <summary>
        /// 医保机构编号
        /// </summary>
        private string _Hospital_id;

        /// <summary>
        /// 处方号
        /// </summary>
        private string _serial_no;

        /// <summary>
        /// 个人编号
        /// </summary>
        private string _Indi_id;
        /// <summary>
        /// 交易类型
        /// </summary>
        private string _biz_type;

        /// <summary>
        /// 待遇类型
        /// </summary>
        private string _treatment_type;

        /// <summary>
        /// 办理窗口员工号
        /// </summary>
        private string _reg_staff;

        /// <summary>
        /// 办理窗口员工姓名
        /// </summary>
        private string _reg_man;
        /// <summary>
        /// 申请单据流水号
        /// </summary>
        private string _serial_apply;

        /// <summary>
        /// 存储标志
        /// </summary>
        private int _save_flag;
        /// <summary>
        /// 统筹区编号
        /// </summary>
        public string center_id
        {
            // Prescription header; serial_no here is the prescription number.
            get { return _center_id; }
            set { _center_id = value; }
        }

        /// <summary>
        /// 医保机构编号
        /// </summary>
        public string Hospital_id
        {
            get { return _Hospital_id; }
            set { _Hospital_id = value; }
        }

        /// <summary>
        /// 处方号
        /// </summary>
        public string serial_no
        {
            get { return _serial_no; }
            set { _serial_no = value; }
        }

        /// <summary>
        /// 个人编号
        /// </summary>
        public string Indi_id
        {
            get { return _Indi_id; }
            set { _Indi_id = value; }
        }

        /// <summary>
        /// 交易类型
        /// </summary>
        public string biz_type
        {
            get { return _biz_type; }
            set { _biz_type = value; }
        }

        /// <summary>
        /// 待遇类型
        /// </summary>
        public string treatment_type
        {
            get { return _treatment_type; }
            set { _treatment_type = value; }
        }

        /// <summary>
        /// 办理窗口员工号
        /// </summary>
        public string reg_staff
        {
            get { return _reg_staff; }
            set { _reg_staff = value; }
        }

        /// <summary>
        /// 办理窗口员工姓名
        /// </summary>
        public string reg_man
        {
            get { return _reg_man; }
            set { _reg_man = value; }
        }

        /// <summary>
        /// 申请单据流水号
        /// </summary>
        public string serial_apply
        {
            // The application serial links this header to the request form record.
            get { return _serial_apply; }
            set { _serial_apply = value; }
        }

        /// <summary>
        /// 存储标志
        /// </summary>
        public int save_flag
        {
            // Save flag is the one integer field; nothing here limits its values.
            get { return _save_flag; }
            set { _save_flag = value; }
        }
    }
}
