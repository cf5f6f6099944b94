using System;
using System.Data;
using AlneDor.Model;

namespace YBInterface.SellaVio
{
    /// <summary>
    /// 交易入参
    /// </summary>
    public class CancleOuFee : BaseModel
    {
        /// <summary>
        /// 医疗项目类型
        /// </summary>
        private string _medi_item_type;

        /// <summary>
        /// HIS费用内部流水号
        /// </summary>
        private string  _serial_fee;

        /// <summary>
        /// 统计类型
        /// </summary>
        private string _stat_type;
        /// <summary>
        ///  HIS系统项目编码
        /// </summary>
        private string _his_item_code;
        /// <summary>
        /// HIS项目名称
        /// </summary>
        private string _his_item_name;
        /// <summary>
        /// HIS项目型号(消耗品附属的尺码信息 )
        /// </summary>
        private string _model;
        /// <summary>
        /// 制造商
        /// </summary>
        private string _factory;
        /// <summary>
        /// 规格
        /// </summary>
        private string _standard;
        /// <summary>
        /// 单位
        /// </summary>
        private string _Unit;
        /// <summary>
        /// 项目费用发生日期
        /// </summary>
        private DateTime _fee_date;
        /// <summary>
        /// 项目单价
        /// </summary>
        private double _price;
        /// <summary>
        /// 项目数量
        /// </summary>
        private double _dosage;
        /// <summary>
        /// 项目金额
        /// </summary>
        private double _money;
        /// <summary>
        /// 药品用法
        /// </summary>
        private string _usage_flag;
        /// <summary>
        /// 药品天数
        /// </summary>
        private string _usage_days;
        /// <summary>
        /// HIS费用内部流水号
        /// </summary>
        private string _opp_serial_fee;

        /// <summary>
        /// 优惠额度
        /// </summary>
        private string _reduce_money;
        /// <summary>
        /// 录入员工号
        /// </summary>
        private string _input_staff;
        /// <summary>
        /// 录入员姓名
        /// </summary>
        private string _input_man;
        /// <summary>
        /// 录入日期
        /// </summary>
        private string _input_date;
        /// <summary>
        /// HIS系统处方流水号号
        /// </summary>
        private string _hos_serial;
        /// <summary>
        /// 处方医生编码
        /// </summary>
        private string _doctor_no;
        /// <summary>
        /// 处方医生姓名
        /// </summary>
        private string _doctor_name;
        /// <summary>
        /// 二次审核标志
        /// </summary>
        private string _aduit_flag;
        /// <summary>
        /// 费用明细传输标志
        /// </summary>
        private string _trans_flag;
        /// <summary>
        /// 无效标志
        /// </summary>
        private string _valid_flag;
        /// <summary>
        /// 支付申报位
        /// </summary>
        private string _defray_type;

        /// <summary>
        /// 医疗项目类型
        /// </summary>
        public string medi_item_type
        {
            // The medical item type comes across as text and is held as it was given.
            get { return _medi_item_type; }
            set { _medi_item_type = value; }
        }

        /// <summary>
        /// HIS费用内部流水号
        /// </summary>
        public string serial_fee
        {
            // This serial ties the fee line to its HIS record.
            get { return _serial_fee; }
            set { _serial_fee = value; }
        }

        /// <summary>
        /// 统计类型
        /// </summary>
        public string stat_type
        {
            get { return _stat_type; }
            set { _stat_type = value; }
        }

        /// <summary>
        /// HIS系统项目编码
        /// </summary>
        public string his_item_code
        {
            get { return _his_item_code; }
            set { _his_item_code = value; }
        }

        /// <summary>
        /// HIS项目名称
        /// </summary>
        public string his_item_name
        {
            get { return _his_item_name; }
            set { _his_item_name = value; }
        }

        /// <summary>
        /// HIS项目型号(消耗品附属的尺码信息)
        /// </summary>
        public string model
        {
            get { return _model; }
            set { _model = value; }
        }

        /// <summary>
        /// 制造商
        /// </summary>
        public string factory
        {
            get { return _factory; }
            set { _factory = value; }
        }

        /// <summary>
        /// 规格
        /// </summary>
        public string standard
        {
            get { return _standard; }
            set { _standard = value; }
        }

        /// <summary>
        /// 单位
        /// </summary>
        public string Unit
        {
            get { return _Unit; }
            set { _Unit = value; }
        }

        /// <summary>
        /// 项目费用发生日期
        /// </summary>
        public DateTime fee_date
        {
            // Unlike the detail record in G.cs, the fee date here is a DateTime.
            get { return _fee_date; }
            set { _fee_date = value; }
        }

        /// <summary>
        /// 项目单价
        /// </summary>
        public double price
        {
            // Price, dosage and money are kept apart; nothing here checks that money equals price
            // times dosage.
            get { return _price; }
            set { _price = value; }
        }

        /// <summary>
        /// 项目数量
        /// </summary>
        public double dosage
        {
            get { return _dosage; }
            set { _dosage = value; }
        }

        /// <summary>
        /// 项目金额
        /// </summary>
        public double money
        {
            get { return _money; }
            set { _money = value; }
        }

        /// <summary>
        /// 药品用法
        /// </summary>
        public string usage_flag
        {
            // Usage flag and days are strings here but integers in OuFeeCancleRecipeDetial.
            get { return _usage_flag; }
            set { _usage_flag = value; }
        }

        /// <summary>
        /// 药品天数
        /// </summary>
        public string usage_days
        {
            get { return _usage_days; }
            set { _usage_days = value; }
        }

        /// <summary>
        /// HIS费用内部流水号
        /// </summary>
        public string opp_serial_fee
        {
            // Holds a second HIS fee serial, separate from serial_fee.
            get { return _opp_serial_fee; }
            set { _opp_serial_fee = value; }
        }

        /// <summary>
        /// 优惠额度
        /// </summary>
        public string reduce_money
        {
            // The discount is text, so any arithmetic on it needs a parse first.
            get { return _reduce_money; }
            set { _reduce_money = value; }
        }
        /// <summary>
        /// 录入员工号
        /// </summary>
        public string input_staff
        {
            get { return _input_staff; }
            set { _input_staff = value; }
        }

        /// <summary>
        /// 录入员姓名
        /// </summary>
        public string input_man
        {
            get { return _input_man; }
            set { _input_man = value; }
        }

        /// <summary>
        /// 录入日期
        /// </summary>
        public string input_date
        {
            get { return _input_date; }
            set { _input_date = value; }
        }

        /// <summary>
        /// HIS系统处方流水号号
        /// </summary>
        public string hos_serial
        {
            get { return _hos_serial; }
            set { _hos_serial = value; }
        }

        /// <summary>
        /// 处方医生编码
        /// </summary>
        public string doctor_no
        {
            get { return _doctor_no; }
            set { _doctor_no = value; }
        }

        /// <summary>
        /// 处方医生姓名
        /// </summary>
        public string doctor_name
        {
            get { return _doctor_name; }
            set { _doctor_name = value; }
        }

        /// <summary>
        /// 二次审核标志
        /// </summary>
        public string aduit_flag
        {
            // Audit, transfer and valid flags are plain strings with no checked values.
            get { return _aduit_flag; }
            set { _aduit_flag = value; }
        }

        /// <summary>
        /// 费用明细传输标志
        /// </summary>
        public string trans_flag
        {
            get { return _trans_flag; }
            set { _trans_flag = value; }
        }

        /// <summary>
        /// 无效标志
        /// </summary>
        public string valid_flag
        {
            get { return _valid_flag; }
            set { _valid_flag = value; }
        }

        /// <summary>
        /// 支付申报位
        /// </summary>
        public string defray_type
        {
            get { return _defray_type; }
            set { _defray_type = value; }
        }

        /// <summary>
        /// This fills nothing from the reader, so objects loaded this way keep default field
        /// values.
        /// </summary>
        public void Fill(IDataReader datareader)
        {
            
        }
        
    }
}
