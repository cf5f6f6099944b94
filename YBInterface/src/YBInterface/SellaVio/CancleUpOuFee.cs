namespace YBInterface.SellaVio
{
    /// <summary>
    /// 入参
    /// </summary>
    public class CancleUpOuFee
    {
        /// <summary>
        /// 医疗机构代码
        /// </summary>
        private string _Hospital_id;

        /// <summary>
        /// 流水号
        /// </summary>
        private string _Serial_no;

        /// <summary>
        /// 卡类型
        /// </summary>
        private string _Ic_flag;

        /// <summary>
        /// 交易编码
        /// </summary>
        private string _Busi_type;

        /// <summary>
        /// 人员编号
        /// </summary>
        private string _Indi_id;
        /// <summary>
        /// HIS医师编码
        /// </summary>
        private string _Staff_no;
        /// <summary>
        /// 医师姓名
        /// </summary>
        private string _Staff_man;

        /// <summary>
        /// 医疗机构代码
        /// </summary>
        public string Hospital_id
        {
            // Request header that names the hospital, the serial, the card type and the
            // transaction code.
            get { return _Hospital_id; }
            set { _Hospital_id = value; }
        }

        /// <summary>
        /// 流水号
        /// </summary>
        public string Serial_no
        {
            // The serial names the business record the cancellation applies to.
            get { return _Serial_no; }
            set { _Serial_no = value; }
        }

        /// <summary>
        /// 卡类型
        /// </summary>
        public string Ic_flag
        {
            // The card type is passed through as text.
            get { return _Ic_flag; }
            set { _Ic_flag = value; }
        }

        /// <summary>
        /// 交易编码
        /// </summary>
        public string Busi_type
        {
            get { return _Busi_type; }
            set { _Busi_type = value; }
        }

        /// <summary>
        /// 人员编号
        /// </summary>
        public string Indi_id
        {
            // The person number is the insurance system's own id, not the HIS patient id.
            get { return _Indi_id; }
            set { _Indi_id = value; }
        }

        /// <summary>
        /// HIS医师编码
        /// </summary>
        public string Staff_no
        {
            // The physician code and name are sent as a pair.
            get { return _Staff_no; }
            set { _Staff_no = value; }
        }

        /// <summary>
        /// 医师姓名
        /// </summary>
        public string Staff_man
        {
            get { return _Staff_man; }
            set { _Staff_man = value; }
        }

    }
}
