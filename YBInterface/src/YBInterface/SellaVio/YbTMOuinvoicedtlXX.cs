/*
 * Models one detail line of a charge as a BaseModel subclass whose values, prices and amounts
 * included, are all strings. Each property is a direct get/set over a protected backing field.
 * Because the fields are protected, a derived class can change them without going through the
 * properties. Fill accepts an IDataReader but its body is empty, so the object is populated only
 * through its setters.
 */
using System.Data;
using AlneDor.Model;

namespace YBInterface.SellaVio
{
    /// <summary>
    /// 新接口联network看病传入参数类明细表
    /// </summary>
    public class YbTMOuinvoicedtlXX : BaseModel
    {
        ///保险类型
        protected string _medi_item_type;

        ///统计类别
        protected string _stat_type;

        ///医院项目编码
        protected string _his_item_code;

        ///医保项目编码
        protected string _item_code;

        ///医院项目名称
        protected string _his_item_name;

        ///药品通用名
        protected string _model;

        ///生产厂家
        protected string _factory;

        ///规格
        protected string _standard;

        ///费用日期
        protected string _fee_date;

        ///单位
        protected string _unit;

        ///单价
        protected string _price;

        ///剂型
        protected string _dosage;

        ///金额
        protected string _money;

        ///药品使用标志
        protected string _usage_flag;

        ///药品使用天数
        protected string _usage_days;

        ///对方流水号
        protected string _opp_serial_fee;

        ////院内定点医疗机构流水号
        protected string _hos_serial;

        ///操作员
        protected string _input_staff;

        ///操作员姓名
        protected string _input_man;

        ///操作员时间
        protected string _input_date;

        ///处方号
        protected string _recipe_no;

        ///医师代码
        protected string _doctor_no;

        ///医师姓名
        protected string _doctor_name;
        /// <summary>
        /// Backs Fee_batch and has no doc comment. Like every other field here it is protected, so
        /// subclasses can reach it directly.
        /// </summary>
        protected string _fee_batch;
        /// <summary>
        /// 保险类型
        /// </summary>
        public string Medi_item_type
        {
            get { return _medi_item_type; }
            set { _medi_item_type = value; }
        }

        /// <summary>
        /// 统计类别
        /// </summary>
        public string Stat_type
        {
            get { return _stat_type; }
            set { _stat_type = value; }
        }

        /// <summary>
        /// 医院项目编码
        /// </summary>
        public string His_item_code
        {
            get { return _his_item_code; }
            set { _his_item_code = value; }
        }

        /// <summary>
        /// 医保项目编码
        /// </summary>
        public string Item_code
        {
            get { return _item_code; }
            set { _item_code = value; }
        }

        /// <summary>
        /// 医院项目名称
        /// </summary>
        public string His_item_name
        {
            get { return _his_item_name; }
            set { _his_item_name = value; }
        }

        /// <summary>
        /// 药品通用名
        /// </summary>
        public string Model
        {
            get { return _model; }
            set { _model = value; }
        }

        /// <summary>
        /// 生产厂家
        /// </summary>
        public string Factory
        {
            get { return _factory; }
            set { _factory = value; }
        }

        /// <summary>
        /// 规格
        /// </summary>
        public string Standard
        {
            get { return _standard; }
            set { _standard = value; }
        }

        /// <summary>
        /// 费用日期
        /// </summary>
        public string Fee_date
        {
            // The fee date is held as text. No DateTime parsing happens, so whatever format the
            // caller uses is passed through unchanged.
            get { return _fee_date; }
            set { _fee_date = value; }
        }

        /// <summary>
        /// 单位
        /// </summary>
        public string Unit
        {
            get { return _unit; }
            set { _unit = value; }
        }

        /// <summary>
        /// 单价
        /// </summary>
        public string Price
        {
            // The price is a string, unlike the double Price in YbSaveInInvoiceDtl2. For example,
            // "3.5000" comes back as "3.5000", with no rounding or validation.
            get { return _price; }
            set { _price = value; }
        }

        /// <summary>
        /// 剂型
        /// </summary>
        public string Dosage
        {
            get { return _dosage; }
            set { _dosage = value; }
        }

        /// <summary>
        /// 金额
        /// </summary>
        public string Money
        {
            // The amount is a string as well. The class does not check that it equals Price times
            // a quantity, and there is no quantity property to check it against.
            get { return _money; }
            set { _money = value; }
        }

        /// <summary>
        /// 药品使用标志
        /// </summary>
        public string Usage_flag
        {
            get { return _usage_flag; }
            set { _usage_flag = value; }
        }

        /// <summary>
        /// 药品使用天数
        /// </summary>
        public string Usage_days
        {
            // The day count is a string, so a non-numeric value is accepted and only fails when a
            // caller tries to parse it.
            get { return _usage_days; }
            set { _usage_days = value; }
        }

        /// <summary>
        /// 对方流水号
        /// </summary>
        public string Opp_serial_fee
        {
            get { return _opp_serial_fee; }
            set { _opp_serial_fee = value; }
        }

        /// <summary>
        /// 院内定点医疗机构流水号
        /// </summary>
        public string Hos_serial
        {
            get { return _hos_serial; }
            set { _hos_serial = value; }
        }

        /// <summary>
        /// 操作员
        /// </summary>
        public string Input_staff
        {
            get { return _input_staff; }
            set { _input_staff = value; }
        }

        /// <summary>
        /// 操作员姓名
        /// </summary>
        public string Input_man
        {
            // Named Input_man here, whereas the detail classes above use Input_name. Mapping code
            // must use this exact name.
            get { return _input_man; }
            set { _input_man = value; }
        }

        /// <summary>
        /// 操作员时间
        /// </summary>
        public string Input_date
        {
            get { return _input_date; }
            set { _input_date = value; }
        }

        /// <summary>
        /// 处方号
        /// </summary>
        public string Recipe_no
        {
            get { return _recipe_no; }
            set { _recipe_no = value; }
        }

        /// <summary>
        /// 医师代码
        /// </summary>
        public string Doctor_no
        {
            get { return _doctor_no; }
            set { _doctor_no = value; }
        }

        /// <summary>
        /// 医师姓名
        /// </summary>
        public string Doctor_name
        {
            get { return _doctor_name; }
            set { _doctor_name = value; }
        }
        /// <summary>
        /// Has no summary. It is a plain pass-through to _fee_batch.
        /// </summary>
        public string Fee_batch
        {
            get
            {
                return _fee_batch;
            }

            set
            {
                _fee_batch = value;
            }
        }

        /// <summary>
        /// Has an empty body. Passing a reader copies nothing into the protected fields.
        /// </summary>
        public void Fill(IDataReader dr)
        {
  
        }
    }
}
