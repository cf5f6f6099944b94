/*
 * Holds one prescription detail line for upload as properties over private fields, and derives
 * from BaseModel. Each property only stores and returns its value, and nothing converts, validates
 * or derives one field from another. Compared with YbUpInvoiceDtlInfo, it adds the insurance-side
 * item code and the usage flag, remark, special-item and monitor fields. It drops the operator,
 * handling date and prescription number.
 */
using System;
using AlneDor.Model;
namespace YBInterface.SellaVio
{
    /// <summary>
    /// 上传处方细目:详细描述
    /// <para>version: 1.0</para>
    /// <para>create time: 2016-06-21</para>
    /// </summary>
    
    public class YbUpLoadRecipeDtl:BaseModel
    {
        
        /// <summary>
        /// Fee type and statistics type are free-text codes, and no allowed values are checked
        /// here.
        /// </summary>
        private String medi_item_type;
        /// <summary>
        /// 费用类型
        /// </summary>
        public String Medi_item_type
        {
            get { return medi_item_type; }
            set { medi_item_type = value; }
        }
        
        private String stat_type;
        /// <summary>
        /// 统计类型
        /// </summary>
        public String Stat_type
        {
            get { return stat_type; }
            set { stat_type = value; }
        }
        
        private String his_item_code;
        /// <summary>
        /// 医院收费项目编码
        /// </summary>
        public String His_item_code
        {
            get { return his_item_code; }
            set { his_item_code = value; }
        }
        
        /// <summary>
        /// The insurance-side code is stored apart from the hospital code above, and this class
        /// does no mapping between them.
        /// </summary>
        private String item_code;
        /// <summary>
        /// 医保方编码
        /// </summary>
        public String Item_code
        {
            get { return item_code; }
            set { item_code = value; }
        }
        
        private String his_item_name;
        /// <summary>
        /// 医院收费项目名称
        /// </summary>
        public String His_item_name
        {
            get { return his_item_name; }
            set { his_item_name = value; }
        }
        
        /// <summary>
        /// Model, factory and approval number are descriptive strings, stored as given and null
        /// when unset.
        /// </summary>
        private String model;
        /// <summary>
        /// 规格型号
        /// </summary>
        public String Model
        {
            get { return model; }
            set { model = value; }
        }
        
        private String factory;
        /// <summary>
        /// 生产厂家
        /// </summary>
        public String Factory
        {
            get { return factory; }
            set { factory = value; }
        }
        
        private String standard;
        /// <summary>
        /// 准字号
        /// </summary>
        public String Standard
        {
            get { return standard; }
            set { standard = value; }
        }
        
        /// <summary>
        /// Fee_date is a DateTime, so if never set it holds DateTime.MinValue rather than null.
        /// </summary>
        private DateTime fee_date;
        /// <summary>
        /// 发生日期
        /// </summary>
        public DateTime Fee_date
        {
            get { return fee_date; }
            set { fee_date = value; }
        }
        
        private String unit;
        /// <summary>
        /// 单位
        /// </summary>
        public String Unit
        {
            get { return unit; }
            set { unit = value; }
        }
        
        /// <summary>
        /// Price, Dosage and Money are independent doubles. For price 12.5 and dosage 2, the caller
        /// must set Money to 25 itself, because nothing here multiplies them.
        /// </summary>
        private double price;
        /// <summary>
        /// 单价
        /// </summary>
        public double Price
        {
            get { return price; }
            set { price = value; }
        }
        
        private double dosage;
        /// <summary>
        /// 数量
        /// </summary>
        public double Dosage
        {
            get { return dosage; }
            set { dosage = value; }
        }
        
        private double money;
        /// <summary>
        /// 金额
        /// </summary>
        public double Money
        {
            get { return money; }
            set { money = value; }
        }
        
        /// <summary>
        /// The usage flag is a string code, and the usage days an int that defaults to 0, so an
        /// unset line reports zero days.
        /// </summary>
        private String usage_flag;
        /// <summary>
        /// 使用标志
        /// </summary>
        public String Usage_flag
        {
            get { return usage_flag; }
            set { usage_flag = value; }
        }
        
        private int usage_days;
        /// <summary>
        /// 使用天数
        /// </summary>
        public int Usage_days
        {
            get { return usage_days; }
            set { usage_days = value; }
        }
        
        /// <summary>
        /// The other side's serial and the hospital serial are both kept as text, with no link
        /// checked between them.
        /// </summary>
        private String opp_serial_fee;
        /// <summary>
        /// 对方流水号
        /// </summary>
        public String Opp_serial_fee
        {
            get { return opp_serial_fee; }
            set { opp_serial_fee = value; }
        }
        
        private String hos_serial;
        /// <summary>
        /// 医院流水号
        /// </summary>
        public String Hos_serial
        {
            get { return hos_serial; }
            set { hos_serial = value; }
        }
        
        /// <summary>
        /// Remark is free text with no length limit here.
        /// </summary>
        private String remark;
        /// <summary>
        /// 备注
        /// </summary>
        public String Remark
        {
            get { return remark; }
            set { remark = value; }
        }
        
        /// <summary>
        /// Doctor number and name are set independently, and nothing checks that they match.
        /// </summary>
        private String doctor_no;
        /// <summary>
        /// 处方医生
        /// </summary>
        public String Doctor_no
        {
            get { return doctor_no; }
            set { doctor_no = value; }
        }
        
        private String doctor_name;
        /// <summary>
        /// 医生姓名
        /// </summary>
        public String Doctor_name
        {
            get { return doctor_name; }
            set { doctor_name = value; }
        }
        
        /// <summary>
        /// Special item and monitor flag are string codes stored as given.
        /// </summary>
        private String sp_type;
        /// <summary>
        /// 特殊项目
        /// </summary>
        public String Sp_type
        {
            get { return sp_type; }
            set { sp_type = value; }
        }
        
        private String monitor_flag;
        /// <summary>
        /// 监护标志
        /// </summary>
        public String Monitor_flag
        {
            get { return monitor_flag; }
            set { monitor_flag = value; }
        }
    }
}
