/*
 * Defines the two parts of a bill: YbInvoiceTitleInfo holds the header for one visit and
 * YbInvoiceDtlInfo holds one charged item line. Neither class references the other, so grouping
 * detail lines under a header happens outside this file. Both classes do carry Recipe_no,
 * Doctor_no and Doctor_name with the same names and types. Every property is a direct get/set over
 * a private field, and nothing computes totals, checks amounts or enforces required values: unset
 * strings are null, DateTimes are DateTime.MinValue and numbers are 0.
 */
using System;

namespace YBInterface.SellaVio
{
    /// <summary>
    /// 单据信息头
    /// </summary>
    public class YbInvoiceTitleInfo
    {
        /// <summary>
        /// Header fields mix types: Diagnose_date is a DateTime and Last_balance a double here,
        /// where the discharge classes keep both as strings.
        /// </summary>
        private string center_id;

        public string Center_id
        {
            get { return center_id; }
            set { center_id = value; }
        }
        private string hospital_id;

        public string Hospital_id
        {
            get { return hospital_id; }
            set { hospital_id = value; }
        }
        private string indi_id;

        public string Indi_id
        {
            get { return indi_id; }
            set { indi_id = value; }
        }
        private string biz_type;

        public string Biz_type
        {
            get { return biz_type; }
            set { biz_type = value; }
        }
        private string treatment_type;

        public string Treatment_type
        {
            get { return treatment_type; }
            set { treatment_type = value; }
        }
        private string reg_staff;

        public string Reg_staff
        {
            get { return reg_staff; }
            set { reg_staff = value; }
        }
        private string reg_man;

        public string Reg_man
        {
            get { return reg_man; }
            set { reg_man = value; }
        }
        private DateTime diagnose_date;

        public DateTime Diagnose_date
        {
            get { return diagnose_date; }
            set { diagnose_date = value; }
        }
        private string diagnose;

        public string Diagnose
        {
            get { return diagnose; }
            set { diagnose = value; }
        }
        private string in_disease_name;

        public string In_disease_name
        {
            get { return in_disease_name; }
            set { in_disease_name = value; }
        }
        private string save_flag;

        public string Save_flag
        {
            get { return save_flag; }
            set { save_flag = value; }
        }
        /// <summary>
        /// Last_balance is a double, so 0 means either unset or a true zero balance; the class
        /// keeps no flag to tell them apart.
        /// </summary>
        private double last_balance;

        public double Last_balance
        {
            get { return last_balance; }
            set { last_balance = value; }
        }
        private string recipe_no;

        public string Recipe_no
        {
            get { return recipe_no; }
            set { recipe_no = value; }
        }
        private string doctor_no;

        public string Doctor_no
        {
            get { return doctor_no; }
            set { doctor_no = value; }
        }
        private string doctor_name;

        public string Doctor_name
        {
            get { return doctor_name; }
            set { doctor_name = value; }
        }
        private string note;

        public string Note
        {
            get { return note; }
            set { note = value; }
        }
        /// <summary>
        /// Detail lines carry no Bill_no, so nothing in these classes links a line back to its bill
        /// number.
        /// </summary>
        private string bill_no;

        public string Bill_no
        {
            get { return bill_no; }
            set { bill_no = value; }
        }
    }
    /// <summary>
    /// 单据明细
    /// </summary>
    public class YbInvoiceDtlInfo
    {
        /// <summary>
        /// 医疗项目类别
        /// </summary>
        private string medi_item_type;

        /// <summary>
        /// Medi_item_type and Stat_type are free strings; the class does not restrict them to any
        /// code list.
        /// </summary>
        public string Medi_item_type
        {
            get { return medi_item_type; }
            set { medi_item_type = value; }
        }
        /// <summary>
        /// 统计类别
        /// </summary>
        private string stat_type;

        public string Stat_type
        {
            get { return stat_type; }
            set { stat_type = value; }
        }
        /// <summary>
        /// 医院内收费项目编码
        /// </summary>
        private string his_item_code;

        public string His_item_code
        {
            get { return his_item_code; }
            set { his_item_code = value; }
        }
        /// <summary>
        /// 对照后项目编码
        /// </summary>
        private string item_code;

        /// <summary>
        /// Item_code and His_item_code are set independently; nothing here looks one up from the
        /// other.
        /// </summary>
        public string Item_code
        {
            get { return item_code; }
            set { item_code = value; }
        }
        /// <summary>
        /// 明细项目名称
        /// </summary>
        private string his_item_name;

        public string His_item_name
        {
            get { return his_item_name; }
            set { his_item_name = value; }
        }
        /// <summary>
        /// 规格
        /// </summary>
        private string model;

        public string Model
        {
            get { return model; }
            set { model = value; }
        }
        /// <summary>
        /// 厂家
        /// </summary>
        private string factory;

        public string Factory
        {
            get { return factory; }
            set { factory = value; }
        }
        /// <summary>
        /// 型号
        /// </summary>
        private string standard;

        public string Standard
        {
            get { return standard; }
            set { standard = value; }
        }
        /// <summary>
        /// 收费时间
        /// </summary>
        private DateTime fee_date;

        public DateTime Fee_date
        {
            get { return fee_date; }
            set { fee_date = value; }
        }
        /// <summary>
        /// 单位
        /// </summary>
        private string unit;

        public string Unit
        {
            get { return unit; }
            set { unit = value; }
        }
        /// <summary>
        /// 单价
        /// </summary>
        private double price;

        /// <summary>
        /// Price, Dosage and Money are independent doubles. Setting Price to 2.5 and Dosage to 4
        /// leaves Money at whatever was assigned, not 10, so a caller needing Money to equal Price
        /// × Dosage must set it itself.
        /// </summary>
        public double Price
        {
            get { return price; }
            set { price = value; }
        }
        /// <summary>
        /// 数量
        /// </summary>
        private double dosage;

        /// <summary>
        /// Dosage is a double, so fractional quantities such as 0.5 are accepted, and negative
        /// values are not rejected either.
        /// </summary>
        public double Dosage
        {
            get { return dosage; }
            set { dosage = value; }
        }
        /// <summary>
        /// 金额
        /// </summary>
        private double money;

        public double Money
        {
            get { return money; }
            set { money = value; }
        }
        /// <summary>
        /// 药品时为药品使用天数
        /// </summary>
        private int usage_days;

        /// <summary>
        /// Usage_days is an int and reads 0 when not set.
        /// </summary>
        public int Usage_days
        {
            get { return usage_days; }
            set { usage_days = value; }
        }
        /// <summary>
        /// 医院端流水唯一号，方便查询
        /// </summary>
        private string opp_serial_fee;

        public string Opp_serial_fee
        {
            get { return opp_serial_fee; }
            set { opp_serial_fee = value; }
        }
        /// <summary>
        /// 医院就诊流水号或住院号
        /// </summary>
        private string hos_serial;

        public string Hos_serial
        {
            get { return hos_serial; }
            set { hos_serial = value; }
        }
        /// <summary>
        /// 收费状态
        /// </summary>
        private string input_sta;

        public string Input_sta
        {
            get { return input_sta; }
            set { input_sta = value; }
        }
        /// <summary>
        /// 操作员工号
        /// </summary>
        private string input_man;

        public string Input_man
        {
            get { return input_man; }
            set { input_man = value; }
        }
        /// <summary>
        /// 输入日期
        /// </summary>
        private string input_date;

        /// <summary>
        /// Input_date is a string while Fee_date is a DateTime, so the two dates on a line need
        /// different handling; no format is imposed on Input_date.
        /// </summary>
        public string Input_date
        {
            get { return input_date; }
            set { input_date = value; }
        }
        /// <summary>
        /// 处方号
        /// </summary>
        private string recipe_no;

        /// <summary>
        /// Recipe_no, Doctor_no and Doctor_name repeat the header members of the same names. Each
        /// instance holds its own copy, and nothing checks that a line agrees with its header.
        /// </summary>
        public string Recipe_no
        {
            get { return recipe_no; }
            set { recipe_no = value; }
        }
        /// <summary>
        /// 医师编码
        /// </summary>
        private string doctor_no;

        public string Doctor_no
        {
            get { return doctor_no; }
            set { doctor_no = value; }
        }
        /// <summary>
        /// 医师姓名
        /// </summary>
        private string doctor_name;

        public string Doctor_name
        {
            get { return doctor_name; }
            set { doctor_name = value; }
        }
    }
}
