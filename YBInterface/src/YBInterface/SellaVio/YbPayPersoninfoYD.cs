/*
 * Holds one record of personal, insurance and card data as plain strings on a BaseModel subclass.
 * Each public property reads or writes exactly one private backing field, with no conversion,
 * validation, trimming or defaulting. A value stays null until its setter runs. Dates, codes and
 * the account balance are all kept as text, so any comparison or arithmetic needs parsing by the
 * caller. No call order is needed between the accessors. Fill takes an IDataReader, but its body
 * reads nothing.
 */
using System.Data;
using AlneDor.Model;

namespace YBInterface.SellaVio
{
    /// <summary>
    /// 联network返回参数类
    /// </summary>
    public class YbPayPersoninfoYD : BaseModel
    {
        /// <summary>
        /// 账户年度
        /// </summary>
        private string akb020;
        /// <summary>   
        /// 账户险种
        /// </summary>
        private string akb021;
        /// <summary>
        /// 参保险种
        /// </summary>
        private string aka101;
        /// <summary>
        /// 参保险种名称
        /// </summary>
        private string aka101_name;
        /// <summary>
        /// 数据中心业务主键
        /// </summary>
        private string aaz217;
        /// <summary>
        /// 性别
        /// </summary>
        private string aac003;
        /// <summary>
        /// 证件类型
        /// </summary>
        private string aac004;
        /// <summary>
        /// 证件类型名称
        /// </summary>
        private string aac004_name;
        /// <summary>
        /// 出生日期
        /// </summary>
        private string aac006;
        /// <summary>
        /// 保险档案号
        /// </summary>
        private string ykc700;
        /// <summary>
        /// 契约医院字笔号
        /// </summary>
        private string aac044;
        /// <summary>
        /// 社会保障号
        /// </summary>
        private string aac002;
        /// <summary>
        /// 参保地
        /// </summary>
        private string aab301;
        /// <summary>
        /// 参保地名称
        /// </summary>
        private string aab301_name;
        /// <summary>
        /// 核发医院经办机构编码
        /// </summary>
        private string aab299;
        /// <summary>
        /// 核发医院经办机构名称
        /// </summary>
        private string aab299_name;
        /// <summary>
        /// 经办人ID
        /// </summary>
        private string aae140;
        /// <summary>
        /// 经办人姓名
        /// </summary>
        private string aae140_name;
        /// <summary>
        /// 核发医院契约关系联系人变更人
        /// </summary>
        private string ykc021_name;
        /// <summary>
        /// Backs Ykc021. Its sibling ykc021_name is stored separately, so assigning one of the pair
        /// never changes the other.
        /// </summary>
        private string ykc021;
        /// <summary>
        /// 联系电话
        /// </summary>
        private string aab004;
        /// <summary>
        /// 配卡日期
        /// </summary>
        private string akc190;
        /// <summary>
        /// Backs Aae030 and has no summary. It sits between the card-date fields but is a plain
        /// string, and nothing here checks its format.
        /// </summary>
        private string aae030;
        /// <summary>
        /// 停卡日期
        /// </summary>
        private string aae031;
        /// <summary>
        /// 卡功能设置
        /// </summary>
        private string akc193;
        /// <summary>
        /// 卡功能设置名称
        /// </summary>
        private string akc193_name;
        /// <summary>
        /// 卡活动类别
        /// </summary>
        private string akc196;
        /// <summary>
        /// 卡活动类别名称
        /// </summary>
        private string akc196_name;
        /// <summary>
        /// 医疗机构编码
        /// </summary>
        private string akf001;
        /// <summary>
        /// 参保状态
        /// </summary>
        private string aka130;
        /// <summary>
        /// 参保状态名称
        /// </summary>
        private string aka130_name;
        /// <summary>
        /// 异常卡区分
        /// </summary>
        private string akc194;
        /// <summary>
        /// 个人编号
        /// </summary>
        private string akb063;
        /// <summary>
        /// 医师编码
        /// </summary>
        private string akc264;
        /// <summary>
        /// 缴费人身份
        /// </summary>
        private string akc253;
        /// <summary>
        /// 缴费人姓名
        /// </summary>
        private string akc254;
        /// <summary>
        /// 领卡人姓名
        /// </summary>
        private string ykc631;
        /// <summary>
        /// 领卡人身份类型
        /// </summary>
        private string yka319;
        /// <summary>
        /// 社保机构负责人
        /// </summary>
        private string aka151;
        /// <summary>
        /// 经办人姓名
        /// </summary>
        private string ake039;
        /// <summary>
        /// 领卡人联系电话
        /// </summary>
        private string ykc630;
        /// <summary>
        /// 联系人工作单位
        /// </summary>
        private string ykc637;
        /// <summary>
        /// 经办机构名称
        /// </summary>
        private string ake038;
        /// <summary>
        /// 卡账户余额
        /// </summary>
        private string akb068;
        /// <summary>
        /// 机构负责人
        /// </summary>
        private string ake040;
        /// <summary>
        /// 领卡人与持卡人关系
        /// </summary>
        private string akc200;
        /// <summary>
        /// 办卡人姓名
        /// </summary>
        private string yka430;
        /// <summary>
        /// 缴费人身份证号
        /// </summary>
        private string yka433;
        /// <summary>
        /// 办卡人联系方式
        /// </summary>
        private string yka431;
        /// <summary>
        /// 办卡人身份证号
        /// </summary>
        private string yka432;
        //门诊认领标志
        private string ykc639;
        //人员属性
        private string yka434;

        /// <summary>
        /// 账户年度
        /// </summary>
        public string Akb020
        {
            // Every accessor in this class follows this shape: a direct read or write of one
            // field, with no side effects on other members.
            get
            {
                // Returns the last assigned string unchanged, or null if nothing was ever
                // assigned. The year label is not enforced by any numeric type.
                return akb020;
            }
            set
            {
                // Stores the value as given. Surrounding whitespace, empty text and overlong
                // strings are all kept without complaint.
                akb020 = value;
            }
        }
        /// <summary>   
        /// 账户险种
        /// </summary>
        public string Akb021
        {
            get
            {
                return akb021;
            }
            set
            {
                akb021 = value;
            }
        }
        /// <summary>
        /// 参保险种
        /// </summary>
        public string Aka101
        {
            get
            {
                return aka101;
            }
            set
            {
                // Assigning a new code here does not refresh Aka101_name. Callers that change one
                // of the pair must set the other themselves to keep them matched.
                aka101 = value;
            }
        }
        /// <summary>
        /// 参保险种名称
        /// </summary>
        public string Aka101_name
        {
            get
            {
                return aka101_name;
            }
            set
            {
                // Independent of Aka101. A name can be present while the code is null, or the
                // reverse.
                aka101_name = value;
            }
        }
        /// <summary>
        /// 数据中心业务主键
        /// </summary>
        public string Aaz217
        {
            get
            {
                return aaz217;
            }
            set
            {
                // Kept as a string, so a key made only of digits keeps any leading zeros that a
                // numeric type would drop.
                aaz217 = value;
            }
        }
        /// <summary>
        /// 性别
        /// </summary>
        public string Aac003
        {
            get
            {
                return aac003;
            }
            set
            {
                // No value list is enforced. Any text the caller supplies is stored as the value.
                aac003 = value;
            }
        }
        /// <summary>
        /// 证件类型
        /// </summary>
        public string Aac004
        {
            get
            {
                return aac004;
            }
            set
            {
                // Same code/name split as Aka101: Aac004_name is not derived from this value.
                aac004 = value;
            }
        }
        /// <summary>
        /// 证件类型名称
        /// </summary>
        public string Aac004_name
        {
            get
            {
                return aac004_name;
            }
            set
            {
                aac004_name = value;
            }
        }
        /// <summary>
        /// 出生日期
        /// </summary>
        public string Aac006
        {
            get
            {
                return aac006;
            }
            set
            {
                // The birth date is stored as raw text. Code that sorts or compares by age must
                // parse it, and a string in an unexpected format will be stored without error.
                aac006 = value;
            }
        }
        /// <summary>
        /// 保险档案号
        /// </summary>
        public string Ykc700
        {
            get
            {
                return ykc700;
            }
            set
            {
                ykc700 = value;
            }
        }
        /// <summary>
        /// 契约医院字笔号
        /// </summary>
        public string Aac044
        {
            get
            {
                return aac044;
            }
            set
            {
                aac044 = value;
            }
        }
        /// <summary>
        /// 社会保障号
        /// </summary>
        public string Aac002
        {
            get
            {
                return aac002;
            }
            set
            {
                // Stored as a string rather than a number. An identifier longer than a long can
                // hold still survives intact, and leading zeros are preserved.
                aac002 = value;
            }
        }
        /// <summary>
        /// 参保地
        /// </summary>
        public string Aab301
        {
            get
            {
                return aab301;
            }
            set
            {
                aab301 = value;
            }
        }
        /// <summary>
        /// 参保地名称
        /// </summary>
        public string Aab301_name
        {
            get
            {
                return aab301_name;
            }
            set
            {
                // Not looked up from Aab301. Both values come from whoever fills the object.
                aab301_name = value;
            }
        }
        /// <summary>
        /// 核发医院经办机构编码
        /// </summary>
        public string Aab299
        {
            get
            {
                return aab299;
            }
            set
            {
                aab299 = value;
            }
        }
        /// <summary>
        /// 核发医院经办机构名称
        /// </summary>
        public string Aab299_name
        {
            get
            {
                return aab299_name;
            }
            set
            {
                aab299_name = value;
            }
        }
        /// <summary>
        /// 经办人ID
        /// </summary>
        public string Aae140
        {
            get
            {
                return aae140;
            }
            set
            {
                // Paired with Aae140_name, but the two are held in separate fields.
                aae140 = value;
            }
        }
        /// <summary>
        /// 经办人姓名
        /// </summary>
        public string Aae140_name
        {
            get
            {
                return aae140_name;
            }
            set
            {
                // Carries the same summary label as Ake039, yet the two are distinct fields.
                // Writing one leaves the other unchanged, so callers must choose which one they
                // read.
                aae140_name = value;
            }
        }
        /// <summary>
        /// 核发医院契约关系联系人变更人
        /// </summary>
        public string Ykc021_name
        {
            get
            {
                return ykc021_name;
            }
            set
            {
                ykc021_name = value;
            }
        }
        /// <summary>
        /// Has no summary. It reads and writes only ykc021, never ykc021_name.
        /// </summary>
        public string Ykc021
        {
            get
            {
                return ykc021;
            }
            set
            {
                ykc021 = value;
            }
        }
        /// <summary>
        /// 联系电话
        /// </summary>
        public string Aab004
        {
            get
            {
                return aab004;
            }
            set
            {
                aab004 = value;
            }
        }
        /// <summary>
        /// 配卡日期
        /// </summary>
        public string Akc190
        {
            get
            {
                return akc190;
            }
            set
            {
                // A card date held as text. The class does not check it against Aae031 or any
                // other date.
                akc190 = value;
            }
        }
        /// <summary>
        /// Has no summary. It exposes the aae030 field directly, with the same untyped string
        /// behaviour as the neighbouring date properties.
        /// </summary>
        public string Aae030
        {
            get
            {
                return aae030;
            }
            set
            {
                aae030 = value;
            }
        }
        /// <summary>
        /// 停卡日期
        /// </summary>
        public string Aae031
        {
            get
            {
                return aae031;
            }
            set
            {
                // No ordering rule is checked against Akc190. A stop value earlier than the issue
                // value is stored as is.
                aae031 = value;
            }
        }
        /// <summary>
        /// 卡功能设置
        /// </summary>
        public string Akc193
        {
            get
            {
                return akc193;
            }
            set
            {
                akc193 = value;
            }
        }
        /// <summary>
        /// 卡功能设置名称
        /// </summary>
        public string Akc193_name
        {
            get
            {
                return akc193_name;
            }
            set
            {
                akc193_name = value;
            }
        }
        /// <summary>
        /// 卡活动类别
        /// </summary>
        public string Akc196
        {
            get
            {
                return akc196;
            }
            set
            {
                // A category code whose display text lives separately in Akc196_name.
                akc196 = value;
            }
        }
        /// <summary>
        /// 卡活动类别名称
        /// </summary>
        public string Akc196_name
        {
            get
            {
                return akc196_name;
            }
            set
            {
                akc196_name = value;
            }
        }
        /// <summary>
        /// 医疗机构编码
        /// </summary>
        public string Akf001
        {
            get
            {
                return akf001;
            }
            set
            {
                akf001 = value;
            }
        }
        /// <summary>
        /// 参保状态
        /// </summary>
        public string Aka130
        {
            get
            {
                return aka130;
            }
            set
            {
                aka130 = value;
            }
        }
        /// <summary>
        /// 参保状态名称
        /// </summary>
        public string Aka130_name
        {
            get
            {
                return aka130_name;
            }
            set
            {
                aka130_name = value;
            }
        }
        /// <summary>
        /// 异常卡区分
        /// </summary>
        public string Akc194
        {
            get
            {
                return akc194;
            }
            set
            {
                // Free-form text. No flag values are defined or checked here.
                akc194 = value;
            }
        }
        /// <summary>
        /// 个人编号
        /// </summary>
        public string Akb063
        {
            get
            {
                return akb063;
            }
            set
            {
                akb063 = value;
            }
        }
        /// <summary>
        /// 医师编码
        /// </summary>
        public string Akc264
        {
            get
            {
                return akc264;
            }
            set
            {
                // Just a stored string. Nothing ties it to Akf001 or to any other field.
                akc264 = value;
            }
        }
        /// <summary>
        /// 缴费人身份
        /// </summary>
        public string Akc253
        {
            get
            {
                return akc253;
            }
            set
            {
                akc253 = value;
            }
        }
        /// <summary>
        /// 缴费人姓名
        /// </summary>
        public string Akc254
        {
            get
            {
                return akc254;
            }
            set
            {
                akc254 = value;
            }
        }
        /// <summary>
        /// 领卡人姓名
        /// </summary>
        public string Ykc631
        {
            get
            {
                return ykc631;
            }
            set
            {
                ykc631 = value;
            }
        }
        /// <summary>
        /// 领卡人身份类型
        /// </summary>
        public string Yka319
        {
            get
            {
                return yka319;
            }
            set
            {
                yka319 = value;
            }
        }
        /// <summary>
        /// 社保机构负责人
        /// </summary>
        public string Aka151
        {
            get
            {
                return aka151;
            }
            set
            {
                aka151 = value;
            }
        }
        /// <summary>
        /// 经办人姓名
        /// </summary>
        public string Ake039
        {
            get
            {
                return ake039;
            }
            set
            {
                // Shares its summary label with Aae140_name, but this is its own field. The two
                // can hold different text at the same time.
                ake039 = value;
            }
        }
        /// <summary>
        /// 领卡人联系电话
        /// </summary>
        public string Ykc630
        {
            get
            {
                return ykc630;
            }
            set
            {
                ykc630 = value;
            }
        }
        /// <summary>
        /// 联系人工作单位
        /// </summary>
        public string Ykc637
        {
            get
            {
                return ykc637;
            }
            set
            {
                ykc637 = value;
            }
        }
        /// <summary>
        /// 经办机构名称
        /// </summary>
        public string Ake038
        {
            get
            {
                return ake038;
            }
            set
            {
                ake038 = value;
            }
        }
        /// <summary>
        /// 卡账户余额
        /// </summary>
        public string Akb068
        {
            get
            {
                return akb068;
            }
            set
            {
                // The balance is kept as a string. For example, assigning "15.30" returns "15.30"
                // unchanged. Adding two balances requires parsing first, and no culture or decimal
                // handling happens in this class.
                akb068 = value;
            }
        }
        /// <summary>
        /// 机构负责人
        /// </summary>
        public string Ake040
        {
            get
            {
                return ake040;
            }
            set
            {
                ake040 = value;
            }
        }
        /// <summary>
        /// 领卡人与持卡人关系
        /// </summary>
        public string Akc200
        {
            get
            {
                return akc200;
            }
            set
            {
                // A relationship value between the card collector and the cardholder. Any text is
                // accepted.
                akc200 = value;
            }
        }
        /// <summary>
        /// 办卡人姓名
        /// </summary>
        public string Yka430
        {
            get
            {
                return yka430;
            }
            set
            {
                yka430 = value;
            }
        }
        /// <summary>
        /// 缴费人身份证号
        /// </summary>
        public string Yka433
        {
            get
            {
                return yka433;
            }
            set
            {
                // Kept apart from Yka432 even though both hold ID numbers for different roles.
                // Setting one does not copy into the other.
                yka433 = value;
            }
        }
        /// <summary>
        /// 办卡人联系方式
        /// </summary>
        public string Yka431
        {
            get
            {
                return yka431;
            }
            set
            {
                yka431 = value;
            }
        }
        /// <summary>
        /// 办卡人身份证号
        /// </summary>
        public string Yka432
        {
            get
            {
                return yka432;
            }
            set
            {
                yka432 = value;
            }
        }
        /// <summary>
        /// Has no summary. It reads and writes ykc639, which carries only a line comment.
        /// </summary>
        public string Ykc639
        {
            get
            {
                return ykc639;
            }
            set
            {
                ykc639 = value;
            }
        }

        //人员属性保存门慢门特标志
        public string Yka434
        {
            // Despite the comment above it, the code only stores and returns the string in yka434.
            // Nothing here interprets the flag.
            get
            {
                return yka434;
            }
            set
            {
                yka434 = value;
            }
        }



        /// <summary>
        /// Takes an IDataReader but has an empty body. Calling it reads no columns and leaves every
        /// field as it was, so the properties must be set directly.
        /// </summary>
        public void Fill(IDataReader dr)
        { 
        
        }
    }
}
