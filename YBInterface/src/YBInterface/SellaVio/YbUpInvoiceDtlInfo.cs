/*
 * Holds one invoice detail line as a plain set of properties, each reading and writing its own
 * private field with no checks or conversions. Amounts and quantities are doubles, the fee date is
 * a DateTime, and the handling date is kept as text. Unset strings stay null, and nothing here
 * computes or validates one value from another.
 */
using System;
namespace YBInterface.SellaVio
{
    /// <summary>
    /// 上传发票细目:详细描述
    /// <para>version: 1.0</para>
    /// <para>create time: 2016-06-21</para>
    /// </summary>
    
    public class YbUpInvoiceDtlInfo
    {
        
        /// <summary>
        /// Holds the fee type code as text, and no list of allowed values is checked.
        /// </summary>
        private String medi_item_type;
        /// <summary>
        /// 费用
        /// </summary>
        public String Medi_item_type
        {
            get { return medi_item_type; }
            set { medi_item_type = value; }
        }
        
        private String stat_type;
        /// <summary>
        /// 统计类别
        /// </summary>
        public String Stat_type
        {
            get { return stat_type; }
            set { stat_type = value; }
        }
        
        private String his_item_code;
        /// <summary>
        /// 医院方内部编码
        /// </summary>
        public String His_item_code
        {
            get { return his_item_code; }
            set { his_item_code = value; }
        }
        
        private String his_item_name;
        /// <summary>
        /// 医院方诊疗名称
        /// </summary>
        public String His_item_name
        {
            get { return his_item_name; }
            set { his_item_name = value; }
        }
        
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
        /// A DateTime field reads as DateTime.MinValue when never set, unlike the string fields,
        /// which default to null.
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
        /// Price, Dosage and Money are stored separately, and Money is not derived from Price times
        /// Dosage here. A caller that sets price 2.5 and dosage 4 must also set money to 10 itself.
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
        /// Reads 0 days when never set.
        /// </summary>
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
        /// The serial is kept as text with no format check.
        /// </summary>
        private String opp_serial_fee;
        /// <summary>
        /// 接口流水号
        /// </summary>
        public String Opp_serial_fee
        {
            get { return opp_serial_fee; }
            set { opp_serial_fee = value; }
        }
        
        /// <summary>
        /// The hospital-side serial sits next to the interface serial above, and the class does not
        /// link or check the two.
        /// </summary>
        private String hos_serial;
        /// <summary>
        /// 医院方流水号
        /// </summary>
        public String Hos_serial
        {
            get { return hos_serial; }
            set { hos_serial = value; }
        }
        
        private String input_sta;
        /// <summary>
        /// 录入岗位
        /// </summary>
        public String Input_sta
        {
            get { return input_sta; }
            set { input_sta = value; }
        }
        
        /// <summary>
        /// The post and operator are recorded as free text.
        /// </summary>
        private String input_man;
        /// <summary>
        /// 操作员
        /// </summary>
        public String Input_man
        {
            get { return input_man; }
            set { input_man = value; }
        }
        
        /// <summary>
        /// Unlike Fee_date, this date is kept as a string, so its format is whatever the caller
        /// writes, and no parsing happens here.
        /// </summary>
        private String input_date;
        /// <summary>
        /// 经办日期
        /// </summary>
        public String Input_date
        {
            get { return input_date; }
            set { input_date = value; }
        }
        
        /// <summary>
        /// The prescription number and doctor fields let each detail line carry its own
        /// prescription and doctor values.
        /// </summary>
        private String recipe_no;
        /// <summary>
        /// 处方号
        /// </summary>
        public String Recipe_no
        {
            get { return recipe_no; }
            set { recipe_no = value; }
        }
        
        private String doctor_no;
        /// <summary>
        /// 处方医生id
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
    }
}
