/*
 * Holds one set of string values, each in its own private field and exposed through a matching
 * get/set property with no conversion, validation or side effect. Values go in only through the
 * setters and come back unchanged through the getters, so a null or empty string that was assigned
 * is returned as null or empty. The fields use two naming schemes, a coded style such as aab301
 * and a snake_case style such as indi_id, and nothing links them: setting one property never
 * touches another field. ID and Fill meet the BaseModel overrides without storing or reading
 * anything.
 */
using System.Data;
using System.Windows.Forms;
using AlneDor.Model;

namespace YBInterface.SellaVio
{
    /// <summary>
    /// 医保实体类, 商保实体类 CA实体类
    /// </summary>
    public class YbOperatorInfoYD : BaseModel
    {
        #region Model
        /// <summary>
        /// Transid, Errorcode and Errormsg are plain strings like every other field here; the class
        /// records no success or failure state of its own and never checks Errorcode before other
        /// values are read.
        /// </summary>
        private string transid;
        private string errorcode;
        private string errormsg;
        /// <summary>
        /// Fields from aab301 through ykc674 use the coded naming scheme; each one is read and
        /// written only through the property of the same name with its first letter capitalized,
        /// e.g. aab301 through Aab301.
        /// </summary>
        private string aab301;
        private string yab060;
        private string aac002;
        private string aac043;
        private string aac044;
        private string aac003;
        private string sex;
        private string aac005;
        private string aac006;
        private string ykc021;
        private string ykc300;
        /// <summary>
        /// Every field is a string, including those whose properties are described as counts,
        /// totals or balances, so a value such as "3" or "120.50" stays text and must be parsed
        /// before any arithmetic; no numeric format or range is enforced.
        /// </summary>
        private string akc026;
        private string akc023;
        private string aae379;
        private string akc252;
        private string aab001;
        private string aab003;
        private string aab004;
        private string yka116;
        private string yka119;
        private string yka121;
        private string yka123;
        private string ake092;
        private string yka437;
        private string akc200;
        private string ykc667;
        private string yzz014;
        private string ake132;
        private string ykc669;
        private string ykc678;
        private string ykc670;
        private string aka130;
        private string ykc682;
        private string ake014;
        private string ykc672;
        private string ykc673;
        private string ykc674;
        /// <summary>
        /// Fields from indi_id through last_balance use the snake_case scheme; their properties
        /// keep the underscore and only capitalize the first letter, so indi_id is exposed as
        /// Indi_id.
        /// </summary>
        private string indi_id;
        private string center_id;
        private string center_name;
        private string name;
        private string pers_type;
        private string pers_name;
        private string birthday;
        private string indi_join_sta;
        private string indi_sta_name;
        private string official_code;
        private string official_name;
        private string hire_type;
        private string hire_name;
        private string idcard;
        private string telephone;
        private string insr_code;
        private string post_code;
        private string corp_id;
        private string corp_name;
        private string insr_detail_code;
        private string insr_detail_name;
        private string insur_no;
        private string last_balance;
        /// <summary>
        /// 交易号
        /// </summary>
        public string Transid
        {
            // The setter stores the reference exactly as given, with no trimming or null check, so
            // Transid returns whatever was last assigned, or null if it was never set.
            set { transid = value; }
            get { return transid; }
        }
        /// <summary>
        /// 错误号
        /// </summary>
        public string Errorcode
        {
            // Because the code is kept as text, "0", "00" and an empty string are all different
            // values to any string comparison made on Errorcode.
            set { errorcode = value; }
            get { return errorcode; }
        }
        /// <summary>
        /// 错误提示
        /// </summary>
        public string Errormsg
        {
            set { errormsg = value; }
            get { return errormsg; }
        }
        /// <summary>
        /// 险种
        /// </summary>
        public string Aab301
        {
            // Aab301 and Insr_code are separate fields even though both are described as an
            // insurance type; assigning one leaves the other as it was.
            set { aab301 = value; }
            get { return aab301; }
        }
        /// <summary>
        /// 险种名称
        /// </summary>
        public string Yab060
        {
            set { yab060 = value; }
            get { return yab060; }
        }
        /// <summary>
        /// 姓名
        /// </summary>
        public string Aac002
        {
            // Aac002 and Name are stored in different fields, so filling one does not fill the
            // other.
            set { aac002 = value; }
            get { return aac002; }
        }
        /// <summary>
        /// 生育证号
        /// </summary>
        public string Aac043
        {
            set { aac043 = value; }
            get { return aac043; }
        }
        /// <summary>
        /// 生育医疗证
        /// </summary>
        public string Aac044
        {
            set { aac044 = value; }
            get { return aac044; }
        }
        /// <summary>
        /// 身份证
        /// </summary>
        public string Aac003
        {
            // Aac003 and Idcard are likewise independent; each must be set on its own.
            set { aac003 = value; }
            get { return aac003; }
        }
        /// <summary>
        /// 性别
        /// </summary>
        public string Sex
        {
            set { sex = value; }
            get { return sex; }
        }
        /// <summary>
        /// 出生日期
        /// </summary>
        public string Aac005
        {
            // Aac005 and Birthday are separate strings, and neither imposes a date format.
            set { aac005 = value; }
            get { return aac005; }
        }
        /// <summary>
        /// 电话
        /// </summary>
        public string Aac006
        {
            set { aac006 = value; }
            get { return aac006; }
        }
        /// <summary>
        /// 电脑号
        /// </summary>
        public string Ykc021
        {
            set { ykc021 = value; }
            get { return ykc021; }
        }
        /// <summary>
        /// 用户保密级别
        /// </summary>
        public string Ykc300
        {
            set { ykc300 = value; }
            get { return ykc300; }
        }
        /// <summary>
        /// 累计累计住院次数
        /// </summary>
        public string Akc026
        {
            set { akc026 = value; }
            get { return akc026; }
        }
        /// <summary>
        /// 累计门诊次数
        /// </summary>
        public string Akc023
        {
            set { akc023 = value; }
            get { return akc023; }
        }
        /// <summary>
        /// 特殊人员类别
        /// </summary>
        public string Aae379
        {
            set { aae379 = value; }
            get { return aae379; }
        }
        /// <summary>
        /// 证件类型
        /// </summary>
        public string Akc252
        {
            set { akc252 = value; }
            get { return akc252; }
        }
        /// <summary>
        /// 单位编码
        /// </summary>
        public string Aab001
        {
            // Aab001 and Corp_id, and Aab003 and Corp_name, are pairs of independent fields with
            // no synchronization between them.
            set { aab001 = value; }
            get { return aab001; }
        }
        /// <summary>
        /// 单位名称
        /// </summary>
        public string Aab003
        {
            set { aab003 = value; }
            get { return aab003; }
        }
        /// <summary>
        /// 单位联系人
        /// </summary>
        public string Aab004
        {
            set { aab004 = value; }
            get { return aab004; }
        }
        /// <summary>
        /// 状态
        /// </summary>
        public string Yka116
        {
            set { yka116 = value; }
            get { return yka116; }
        }
        /// <summary>
        /// 就医方式
        /// </summary>
        public string Yka119
        {
            set { yka119 = value; }
            get { return yka119; }
        }
        /// <summary>
        /// 补卡次数
        /// </summary>
        public string Yka121
        {
            set { yka121 = value; }
            get { return yka121; }
        }
        /// <summary>
        /// 让费次数
        /// </summary>
        public string Yka123
        {
            set { yka123 = value; }
            get { return yka123; }
        }
        /// <summary>
        /// 补助类型
        /// </summary>
        public string Ake092
        {
            set { ake092 = value; }
            get { return ake092; }
        }
        /// <summary>
        /// 应发总额
        /// </summary>
        public string Yka437
        {
            // Yka437 is text, so adding it to other amounts requires parsing first; string
            // concatenation would join the digits instead of summing them.
            set { yka437 = value; }
            get { return yka437; }
        }
        /// <summary>
        /// 年度内就诊次数
        /// </summary>
        public string Akc200
        {
            set { akc200 = value; }
            get { return akc200; }
        }
        /// <summary>
        /// 年度内起付累计
        /// </summary>
        public string Ykc667
        {
            set { ykc667 = value; }
            get { return ykc667; }
        }
        /// <summary>
        /// 药品销顶
        /// </summary>
        public string Yzz014
        {
            set { yzz014 = value; }
            get { return yzz014; }
        }
        /// <summary>
        /// 帐户起付线
        /// </summary>
        public string Ake132
        {
            set { ake132 = value; }
            get { return ake132; }
        }
        /// <summary>
        /// 住院预约状态
        /// </summary>
        public string Ykc669
        {
            set { ykc669 = value; }
            get { return ykc669; }
        }
        /// <summary>
        /// 门诊预约登记状态
        /// </summary>
        public string Ykc678
        {
            set { ykc678 = value; }
            get { return ykc678; }
        }
        /// <summary>
        /// 生育年月
        /// </summary>
        public string Ykc670
        {
            set { ykc670 = value; }
            get { return ykc670; }
        }
        /// <summary>
        /// 当年生育次数
        /// </summary>
        public string Aka130
        {
            set { aka130 = value; }
            get { return aka130; }
        }
        /// <summary>
        /// 生育住院备案状态
        /// </summary>
        public string Ykc682
        {
            set { ykc682 = value; }
            get { return ykc682; }
        }
        /// <summary>
        /// 个人编号
        /// </summary>
        public string Ake014
        {
            set { ake014 = value; }
            get { return ake014; }
        }
        /// <summary>
        /// 帐户余额
        /// </summary>
        public string Ykc672
        {
            // Ykc672 and Last_balance are both described as account amounts but are kept apart;
            // setting one never updates the other.
            set { ykc672 = value; }
            get { return ykc672; }
        }
        /// <summary>
        /// 统筹天数
        /// </summary>
        public string Ykc673
        {
            set { ykc673 = value; }
            get { return ykc673; }
        }
        /// <summary>
        /// 本年度统筹数
        /// </summary>
        public string Ykc674
        {
            set { ykc674 = value; }
            get { return ykc674; }
        }
        /// <summary>
        /// 个人ID
        /// </summary>
        public string Indi_id
        {
            // Indi_id and Ake014 are independent fields; this class does not derive either from
            // the other.
            set { indi_id = value; }
            get { return indi_id; }
        }
        /// <summary>
        /// 医保机构编号
        /// </summary>
        public string Center_id
        {
            set { center_id = value; }
            get { return center_id; }
        }
        /// <summary>
        /// 医保机构名称
        /// </summary>
        public string Center_name
        {
            set { center_name = value; }
            get { return center_name; }
        }
        /// <summary>
        /// 姓名
        /// </summary>
        public string Name
        {
            set { name = value; }
            get { return name; }
        }
        /// <summary>
        /// 人员类别编号
        /// </summary>
        public string Pers_type
        {
            set { pers_type = value; }
            get { return pers_type; }
        }
        /// <summary>
        /// 人员类别名称
        /// </summary>
        public string Pers_name
        {
            set { pers_name = value; }
            get { return pers_name; }
        }
        /// <summary>
        /// 出生日期
        /// </summary>
        public string Birthday
        {
            set { birthday = value; }
            get { return birthday; }
        }
        /// <summary>
        /// 参保状态
        /// </summary>
        public string Indi_join_sta
        {
            // Code and name pairs such as Indi_join_sta with Indi_sta_name are set independently,
            // and nothing keeps the name matching the code.
            set { indi_join_sta = value; }
            get { return indi_join_sta; }
        }
        /// <summary>
        /// 参保状态名称
        /// </summary>
        public string Indi_sta_name
        {
            set { indi_sta_name = value; }
            get { return indi_sta_name; }
        }
        /// <summary>
        /// 行政区划
        /// </summary>
        public string Official_code
        {
            // The same holds for Official_code with Official_name and Hire_type with Hire_name:
            // each half must be assigned separately.
            set { official_code = value; }
            get { return official_code; }
        }
        /// <summary>
        /// 行政区划名称
        /// </summary>
        public string Official_name
        {
            set { official_name = value; }
            get { return official_name; }
        }
        /// <summary>
        /// 聘用类型
        /// </summary>
        public string Hire_type
        {
            set { hire_type = value; }
            get { return hire_type; }
        }
        /// <summary>
        /// 聘用类型名称
        /// </summary>
        public string Hire_name
        {
            set { hire_name = value; }
            get { return hire_name; }
        }
        /// <summary>
        /// 身份证号码
        /// </summary>
        public string Idcard
        {
            // No length or format check is applied to Idcard; any string, including an empty one,
            // is accepted.
            set { idcard = value; }
            get { return idcard; }
        }
        /// <summary>
        /// 联系电话
        /// </summary>
        public string Telephone
        {
            set { telephone = value; }
            get { return telephone; }
        }
        /// <summary>
        /// 险种编号
        /// </summary>
        public string Insr_code
        {
            set { insr_code = value; }
            get { return insr_code; }
        }
        /// <summary>
        /// 职业编号
        /// </summary>
        public string Post_code
        {
            set { post_code = value; }
            get { return post_code; }
        }
        /// <summary>
        /// 单位ID
        /// </summary>
        public string Corp_id
        {
            set { corp_id = value; }
            get { return corp_id; }
        }
        /// <summary>
        /// 单位名称
        /// </summary>
        public string Corp_name
        {
            set { corp_name = value; }
            get { return corp_name; }
        }
        /// <summary>
        /// 保险编码
        /// </summary>
        public string Insr_detail_code
        {
            set { insr_detail_code = value; }
            get { return insr_detail_code; }
        }
        /// <summary>
        /// 险种名称
        /// </summary>
        public string Insr_detail_name
        {
            set { insr_detail_name = value; }
            get { return insr_detail_name; }
        }
        /// <summary>
        /// 保险号
        /// </summary>
        public string Insur_no
        {
            // Insur_no is a separate field from Ykc021 and Ake014; the class keeps all three
            // without relating them.
            set { insur_no = value; }
            get { return insur_no; }
        }
        /// <summary>
        /// 个人账户额度
        /// </summary>
        public string Last_balance
        {
            set { last_balance = value; }
            get { return last_balance; }
        }
        #endregion Model
        /// <summary>
        /// ID always returns 0 and its setter discards the value, so every instance reports the
        /// same ID whatever is assigned to it.
        /// </summary>
        public override int ID
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        /// <summary>
        /// Fill reads nothing from the data reader and leaves every field unchanged; values reach
        /// this object only through its property setters.
        /// </summary>
        public override void Fill(IDataReader datareader)
        {

        }

    }
}
