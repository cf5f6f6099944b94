/*
 * Holds one prescription detail line for upload, with all the fields of YbUpLoadRecipeDtl plus a
 * statistics name, essential-drug list code, medical material name and registration number,
 * special item flag, department name and Recipe_dt. It derives from BaseModel, and each property
 * over its private field only stores and returns its value, with no conversion, check or derived
 * field. Until set, strings read null, Usage_days and the doubles read 0, and Fee_date reads
 * DateTime.MinValue.
 */
using System;
using AlneDor.Model;
using System.Data;
namespace YBInterface.SellaVio
{
    /// <summary>
    /// 上传处方细目:详细描述
    /// <para>version: 1.0</para>
    /// <para>create time: 2016-11-15</para>
    /// </summary>

    public class YbUpLoadRecipeDtlYD : BaseModel
    {

        private String medi_item_type;
        /// <summary>
        /// 费用类型
        /// </summary>
        public String Medi_item_type
        {
            get { return medi_item_type; }
            set { medi_item_type = value; }
        }

        /// <summary>
        /// Stat_type holds the code and Stat_name the matching name, but the class sets each on its
        /// own and does not check that they agree.
        /// </summary>
        private String stat_type;
        /// <summary>
        /// 统计类型
        /// </summary>
        public String Stat_type
        {
            get { return stat_type; }
            set { stat_type = value; }
        }
        private String stat_name;
        /// <summary>
        /// 统计类型名
        /// </summary>
        public String Stat_name
        {
            get { return stat_name; }
            set { stat_name = value; }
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
        /// The insurance-side code is kept apart from His_item_code, and no lookup maps one to the
        /// other here.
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
        /// Model, factory and approval number are descriptive strings that stay null until set.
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
        /// As a DateTime it cannot be null, so an unset fee date reads as DateTime.MinValue.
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
        /// Price, Dosage and Money are separate doubles. With price 3.2 and dosage 5, the caller
        /// must store Money as 16 itself, because nothing here multiplies them.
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
        /// The usage flag is a string code, while usage days is an int that reads 0 when unset.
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
        /// Both serials are strings, with no format or link checked between them.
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
        /// Remark is free text stored as given.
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

        private String doctor_no;
        /// <summary>
        /// 处方医生
        /// </summary>
        public String Doctor_no
        {
            get { return doctor_no; }
            set { doctor_no = value; }
        }

        /// <summary>
        /// Doctor number and name are independent strings, and no check ties them together.
        /// </summary>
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
        /// Sp_type and the Sp_flag below are two separate string fields, and the class does not
        /// relate them.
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

        /// <summary>
        /// The essential-drug list code is a string stored as given.
        /// </summary>
        private String medi_base_code;
        /// <summary>
        /// 基本药物目录
        /// </summary>
        public String Medi_base_code
        {
            get { return medi_base_code; }
            set { medi_base_code = value; }
        }

        /// <summary>
        /// Monitor flag is a string code stored as given.
        /// </summary>
        private String monitor_flag;
        /// <summary>
        /// 监护标志
        /// </summary>
        public String Monitor_flag
        {
            get { return monitor_flag; }
            set { monitor_flag = value; }
        }

        /// <summary>
        /// Material name and registration number are set independently, so a line can carry one
        /// without the other.
        /// </summary>
        private String material_reg_name;
        /// <summary>
        /// 医用材料名称
        /// </summary>
        public String Material_reg_name
        {
            get { return material_reg_name; }
            set { material_reg_name = value; }
        }

        private String material_reg_no;
        /// <summary>
        /// 医用材料注册证号
        /// </summary>
        public String Material_reg_no
        {
            get { return material_reg_no; }
            set { material_reg_no = value; }
        }

        private String sp_flag;
        /// <summary>
        /// 特定项目标志
        /// </summary>
        public String Sp_flag
        {
            get { return sp_flag; }
            set { sp_flag = value; }
        }

        /// <summary>
        /// Department name is text, and no department ID sits beside it in this class.
        /// </summary>
        private String dept_name;
        /// <summary>
        /// 科室名称
        /// </summary>
        public String Dept_name
        {
            get { return dept_name; }
            set { dept_name = value; }
        }
        /// <summary>
        /// Recipe_dt is a string, so whatever value the caller sets is kept unparsed.
        /// </summary>
        private String recipe_dt;
        /// <summary>
        /// 处方类型
        /// </summary>
        public String Recipe_dt
        {
            get { return recipe_dt; }
            set { recipe_dt = value; }
        }
        public void Fill(IDataReader datareader)
        {
        }
    }
}
