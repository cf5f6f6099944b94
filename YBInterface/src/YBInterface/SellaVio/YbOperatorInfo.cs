/*
 * Holds one record as a flat set of read/write properties, each backed by a private field, with no
 * validation, conversion or side effect in any accessor. Whatever is assigned, including null or
 * an empty string, is returned unchanged. Every property is a string except Birthday, which is a
 * DateTime, so a freshly created object holds null for the strings and DateTime.MinValue for
 * Birthday. Several properties come in code-and-name pairs that the class never keeps in step, so
 * callers filling one member of a pair must fill the other themselves.
 */
using System;

namespace YBInterface.SellaVio
{
    /// <summary>
    /// 医院端经办人基本信息模型
    /// </summary>
    public class YbOperatorInfo : AlneDor.Model.BaseModel
    {
        /// <summary>
        /// Backing fields like this one have no initializer, so each starts as null until its
        /// setter runs, and the getters never substitute an empty string.
        /// </summary>
        private string indi_id;
        /// <summary>
        /// 经办人个人编号
        /// </summary>
        public string Indi_id
        {
            get { return indi_id; }
            set { indi_id = value; }
        }
        private string center_id;
        /// <summary>
        /// 经办机构编号
        /// </summary>
        public string Center_id
        {
            // Center_id and Center_name are set independently, so changing one leaves the other as
            // it was; a caller replacing the id must also replace the name.
            get { return center_id; }
            set { center_id = value; }
        }
        private string center_name;
        /// <summary>
        /// 经办机构名称
        /// </summary>
        public string Center_name
        {
            get { return center_name; }
            set { center_name = value; }
        }
        private string name;
        /// <summary>
        /// 经办人姓名
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        private string sex;
        /// <summary>
        /// 性别
        /// </summary>
        public string Sex
        {
            get { return sex; }
            set { sex = value; }
        }
        private string pers_type;
        /// <summary>
        /// 经办人类型编码
        /// </summary>
        public string Pers_type
        {
            get { return pers_type; }
            set { pers_type = value; }
        }
        private string pers_name;
        /// <summary>
        /// 经办人类型名称
        /// </summary>
        public string Pers_name
        {
            get { return pers_name; }
            set { pers_name = value; }
        }
        /// <summary>
        /// This is the only value-type field, so an object whose Birthday was never set reports
        /// DateTime.MinValue rather than null, and a null check cannot tell an unset date from a
        /// real one.
        /// </summary>
        private DateTime birthday;
        /// <summary>
        /// 出生日期
        /// </summary>
        public DateTime Birthday
        {
            get { return birthday; }
            // The full DateTime, including its time part and Kind, is stored as given, and nothing
            // here truncates it to a date.
            set { birthday = value; }
        }
        private string indi_join_sta;
        /// <summary>
        /// 个人险种参保状态编码
        /// </summary>
        public string Indi_join_sta
        {
            get { return indi_join_sta; }
            set { indi_join_sta = value; }
        }
        private string indi_sta_name;
        /// <summary>
        /// 个人险种参保状态
        /// </summary>
        public string Indi_sta_name
        {
            get { return indi_sta_name; }
            set { indi_sta_name = value; }
        }
        private string official_code;
        /// <summary>
        /// 公务员标志编码
        /// </summary>
        public string Official_code
        {
            get { return official_code; }
            set { official_code = value; }
        }
        private string official_name;
        /// <summary>
        /// 公务员标志名称
        /// </summary>
        public string Official_name
        {
            get { return official_name; }
            set { official_name = value; }
        }
        private string hire_type;
        /// <summary>
        /// 用工方式编码
        /// </summary>
        public string Hire_type
        {
            get { return hire_type; }
            set { hire_type = value; }
        }
        private string hire_name;
        /// <summary>
        /// 用工方式 
        /// </summary>
        public string Hire_name
        {
            get { return hire_name; }
            set { hire_name = value; }
        }
        private string idcard;
        /// <summary>
        /// 身份证号
        /// </summary>
        public string Idcard
        {
            get { return idcard; }
            // The number is kept as a string, so its characters are preserved exactly as given,
            // and no length or format check is made here.
            set { idcard = value; }
        }
        private string telephone;
        /// <summary>
        /// 联系电话
        /// </summary>
        public string Telephone
        {
            get { return telephone; }
            set { telephone = value; }
        }
        private string insr_code;
        /// <summary>
        /// 保险类别编码
        /// </summary>
        public string Insr_code
        {
            get { return insr_code; }
            set { insr_code = value; }
        }
        private string post_code;
        /// <summary>
        /// 邮编
        /// </summary>
        public string Post_code
        {
            get { return post_code; }
            set { post_code = value; }
        }
        private string cord_id;
        /// <summary>
        /// 人员参保征集单位编码
        /// </summary>
        public string Cord_id
        {
            // Cord_id/Cord_name and Corp_id/Corp_name are separate pairs with nearly identical
            // names, and setting one pair never touches the other.
            get { return cord_id; }
            set { cord_id = value; }
        }
        private string cord_name;
        /// <summary>
        /// 人员参保征集单位名称
        /// </summary>
        public string Cord_name
        {
            get { return cord_name; }
            set { cord_name = value; }
        }
        private string corp_id;
        /// <summary>
        /// 单位编码
        /// </summary>
        public string Corp_id
        {
            get { return corp_id; }
            set { corp_id = value; }
        }
        private string corp_name;
        /// <summary>
        /// 单位名称
        /// </summary>
        public string Corp_name
        {
            get { return corp_name; }
            set { corp_name = value; }
        }
        private string insr_detail_code;
        /// <summary>
        /// 细分类别编码
        /// </summary>
        public string Insr_detail_code
        {
            get { return insr_detail_code; }
            set { insr_detail_code = value; }
        }
        private string insr_detail_name;
        /// <summary>
        /// 细分类别名称
        /// </summary>
        public string Insr_detail_name
        {
            get { return insr_detail_name; }
            set { insr_detail_name = value; }
        }
        private string insur_no;
        /// <summary>
        /// 保险编号
        /// </summary>
        public string Insur_no
        {
            get { return insur_no; }
            set { insur_no = value; }
        }
         /// <summary>
         /// The balance is held as text rather than a number, so it comes back exactly as assigned;
         /// a caller that needs to compute with it must parse it, and an empty or non-numeric value
         /// passes through unchanged.
         /// </summary>
         private string last_balance;
         /// <summary>
         /// 账户余额
         /// </summary>
         public string Last_balance
         {
             // Reading Last_balance before any assignment yields null, not "0".
             get { return last_balance; }
             set { last_balance = value; }
         }
    }   
}
