namespace YBInterface.SellaVio
{
    /// <summary>
    /// 证件信息
    /// </summary>
    public class ICInfoInformation
    {
        /// <summary>
        /// 卡号
        /// </summary>
        private string _card_no;

        /// <summary>
        /// 统筹区编号
        /// </summary>
        private string _center_id;

        /// <summary>
        /// 个人编号
        /// </summary>
        private string _indi_id;

        /// <summary>
        /// 险种类型
        /// </summary>
        private string _insr_code;

        /// <summary>
        /// 生日
        /// </summary>
        private string _birthday;

        /// <summary>
        /// 姓名
        /// </summary>
        private string _name;

        /// <summary>
        /// 人员类别
        /// </summary>
        private string _pers_type;
        /// <summary>
        /// 身份证号
        /// </summary>
        private string _idcard;

        /// <summary>
        /// 性别
        /// </summary>
        private string _sex;

        /// <summary>
        /// 个人状态
        /// </summary>
        private string _indi_sta;

        /// <summary>
        /// 公务员级别
        /// </summary>
        private string _official_code;

        /// <summary>
        /// 月工资
        /// </summary>
        private string _total_salary;

        /// <summary>
        /// 工作单位
        /// </summary>
        private string _corp_id;

        /// <summary>
        /// 工作单位名称
        /// </summary>
        private string _corp_name;

        /// <summary>
        /// 工作单位编码
        /// </summary>
        private string _corp_code;

        /// <summary>
        /// 单位状态
        /// </summary>
        private string _corp_sta_code;

        /// <summary>
        /// 上次结算日期
        /// </summary>
        private double _last_balance;

        /// <summary>
        /// 卡号
        /// </summary>
        public string card_no
        {
            // Card and identity data read for one insured person; every field but last_balance is
            // text.
            get { return _card_no; }
            set { _card_no = value; }
        }

        /// <summary>
        /// 统筹区编号
        /// </summary>
        public string center_id
        {
            get { return _center_id; }
            set { _center_id = value; }
        }

        /// <summary>
        /// 个人编号
        /// </summary>
        public string indi_id
        {
            // The person number is the key other insurance records use for this person.
            get { return _indi_id; }
            set { _indi_id = value; }
        }

        /// <summary>
        /// 险种类型
        /// </summary>
        public string insr_code
        {
            get { return _insr_code; }
            set { _insr_code = value; }
        }

        /// <summary>
        /// 生日
        /// </summary>
        public string birthday
        {
            get { return _birthday; }
            set { _birthday = value; }
        }

        /// <summary>
        /// 姓名
        /// </summary>
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// 人员类别
        /// </summary>
        public string pers_type
        {
            get { return _pers_type; }
            set { _pers_type = value; }
        }

        /// <summary>
        /// 身份证号
        /// </summary>
        public string idcard
        {
            get { return _idcard; }
            set { _idcard = value; }
        }

        /// <summary>
        /// 性别
        /// </summary>
        public string sex
        {
            get { return _sex; }
            set { _sex = value; }
        }

        /// <summary>
        /// 个人状态
        /// </summary>
        public string indi_sta
        {
            get { return _indi_sta; }
            set { _indi_sta = value; }
        }

        /// <summary>
        /// 公务员级别
        /// </summary>
        public string official_code
        {
            get { return _official_code; }
            set { _official_code = value; }
        }

        /// <summary>
        /// 月工资
        /// </summary>
        public string total_salary
        {
            // Salary is held as text, so it needs a parse before any sum or comparison.
            get { return _total_salary; }
            set { _total_salary = value; }
        }

        /// <summary>
        /// 工作单位
        /// </summary>
        public string corp_id
        {
            get { return _corp_id; }
            set { _corp_id = value; }
        }

        /// <summary>
        /// 工作单位名称
        /// </summary>
        public string corp_name
        {
            get { return _corp_name; }
            set { _corp_name = value; }
        }

        /// <summary>
        /// 工作单位编码
        /// </summary>
        public string corp_code
        {
            get { return _corp_code; }
            set { _corp_code = value; }
        }

        /// <summary>
        /// 单位状态
        /// </summary>
        public string corp_sta_code
        {
            get { return _corp_sta_code; }
            set { _corp_sta_code = value; }
        }

        /// <summary>
        /// 上次结算日期
        /// </summary>
        public double last_balance
        {
            // Though the comment says date, this is a double; any date or money meaning has to
            // come from the caller.
            get { return _last_balance; }
            set { _last_balance = value; }
        }
    }
}
