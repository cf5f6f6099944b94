using System.Data;
using AlneDor.Model;

namespace YBInterface.SellaVio
{
    /// <summary>
    ///处方费用明细
    /// </summary>
    public class OuFeeCancleRecipeDetial : BaseModel
    {
        /// <summary>
        /// 医疗项目类型
        /// </summary>
        private string _medi_item_type;

        /// <summary>
        /// 统计类型
        /// </summary>
        private string _stat_type;

        /// <summary>
        /// HIS系统项目编码
        /// </summary>
        private string _his_item_code;

        /// <summary>
        /// HIS项目名称
        /// </summary>
        private string _his_item_name;

        /// <summary>
        /// HIS项目型号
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
        /// 费用日期
        /// </summary>
        private string _fee_date;

        /// <summary>
        /// 单位
        /// </summary>
        private string _unit;


        /// <summary>
        /// 单价
        /// </summary>
        private double _price;

        /// <summary>
        /// 数量
        /// </summary>
        private double _dosage;

        /// <summary>
        /// 金额
        /// </summary>
        private double _money;

        /// <summary>
        /// 药品用法
        /// </summary>
        private int _usage_flag;

        /// <summary>
        /// 药品天数
        /// </summary>
        private int _usage_days;

        /// <summary>
        /// HIS费用内部流水号
        /// </summary>
        private string _opp_serial_fee;

        /// <summary>
        /// HIS系统处方流 水号 
        /// </summary>
        private string _hos_serial;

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
        /// 处方编号
        /// </summary>
        private string _recipe_no;
        /// <summary>
        ///  处方医生编码
        /// </summary>
        private string _doctor_no;
        /// <summary>
        /// 	处方医生姓名
        /// </summary>
        private string _doctor_name;
        /// <summary>
        /// 医疗项目类型
        /// </summary>
        public string medi_item_type
        {
            // Prescription detail line to be cancelled, in the same shape as CancleOuFee but for
            // field types.
            get { return _medi_item_type; }
            set { _medi_item_type = value; }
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
        /// HIS项目型号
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
        /// 费用日期
        /// </summary>
        public string fee_date
        {
            // The fee date is text here, unlike the DateTime in CancleOuFee.
            get { return _fee_date; }
            set { _fee_date = value; }
        }

        /// <summary>
        /// 单位
        /// </summary>
        public string unit
        {
            get { return _unit; }
            set { _unit = value; }
        }

        /// <summary>
        /// 单价
        /// </summary>
        public double price
        {
            get { return _price; }
            set { _price = value; }
        }

        /// <summary>
        /// 数量
        /// </summary>
        public double dosage
        {
            get { return _dosage; }
            set { _dosage = value; }
        }

        /// <summary>
        /// 金额
        /// </summary>
        public double money
        {
            get { return _money; }
            set { _money = value; }
        }

        /// <summary>
        /// 药品用法
        /// </summary>
        public int usage_flag
        {
            // Usage flag and days are integers here, so text values need converting first.
            get { return _usage_flag; }
            set { _usage_flag = value; }
        }

        /// <summary>
        /// 药品天数
        /// </summary>
        public int usage_days
        {
            get { return _usage_days; }
            set { _usage_days = value; }
        }

        /// <summary>
        /// HIS费用内部流水号
        /// </summary>
        public string opp_serial_fee
        {
            // This serial ties the detail line to its HIS fee record.
            get { return _opp_serial_fee; }
            set { _opp_serial_fee = value; }
        }

        /// <summary>
        /// HIS系统处方流 水号 
        /// </summary>
        public string hos_serial
        {
            get { return _hos_serial; }
            set { _hos_serial = value; }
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
        /// 处方编号
        /// </summary>
        public string recipe_no
        {
            // The recipe number ties the line to its prescription header.
            get { return _recipe_no; }
            set { _recipe_no = value; }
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
        /// Fill reads nothing from the reader.
        /// </summary>
        public void Fill(IDataReader dr)
        {
            
        }
    }
}
