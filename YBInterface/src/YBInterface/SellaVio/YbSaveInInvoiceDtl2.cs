using System;
using System.Data;
using AlneDor.Model;

namespace YBInterface.SellaVio
{
    /// <summary>
    /// 联network返回参数类
    /// </summary>
    public class YbSaveInInvoiceDtl2 : BaseModel
    {
        /// <summary>
        /// 院内定点医疗机构 HOSPITAL_ID VARCHAR2(8)
        /// </summary>
        private string hospital_id;
        /// <summary>
        /// 院内系统流水号（为end用 校验 唯一性） SERIAL_FEE VARCHAR2(20)
        /// </summary>
        private string serial_fee;
        /// <summary>
        /// 申请YB服务的事务流水号记录每一次的YBserial_service VARCHAR2(20)
        /// </summary>
        private string serial_apply;
        /// <summary>
        /// 费用批次
        /// </summary>
        private string fee_batch;
        /// <summary>
        /// 发票收据号 SERIAL_no VARCHAR2(20)
        /// </summary>
        private string serial_no;
        /// <summary>
        /// 处方号 记录处方号 RECIPE_no VARCHAR2(20)
        /// </summary>
        private string recipe_no;
        /// <summary>
        /// 医师代码 DOCTOR_no VARCHAR2(8)
        /// </summary>
        private string doctor_no;
        /// <summary>
        /// 医师姓名 DOCTOR_name VARCHAR2(12)
        /// </summary>
        private string doctor_name;
        /// <summary>
        /// 费用发生时间  FEE_DATE DATE
        /// </summary>
        private DateTime fee_date;
        /// <summary>
        /// 费用类别详见附件1中费用类别代码定义表 STAT_TYPE VARCHAR2(4)
        /// </summary>
        private string stat_type;
        /// <summary>
        /// 医保医药项目类别1-药品、2-诊疗、3-服务设施（1、5 检查）*医保规定的药品类型
        /// （如西药或者成药等）和诊疗类型（如检查）和大理州服务设施（如一次性耗材）分类方式不一致
        /// 正常应该为药品类型和诊疗类型，目前根据接口要求药品类型1，诊疗项目2，目前诊疗中所有项目均为2，
        /// 待医保调整分类  MEDI_ITEM_TYPE varchar2(2)
        /// </summary>
        private string medi_item_type;
        /// <summary>
        /// 医院支付方式1-不需转账2-医院挂账3-医院现金4医保账户科室号  DEFRAY_type VARCHAR2(4)
        /// </summary>
        private string defray_type;
        /// <summary>
        /// 院内项目自编码 His_item_CODE VARCHAR2(40)
        /// </summary>
        private string his_item_code;
        /// <summary>
        /// 院内项目名称 His_item_NAME VARCHAR2(40)
        /// </summary>
        private string his_item_name;
        /// <summary>
        /// 医保项目编码 item_CODE VARCHAR2(40)
        /// </summary>
        private string item_code;
        /// <summary>
        /// 医保项目名称 item_NAME VARCHAR2(40)
        /// </summary>
        private string item_name;
        /// <summary>
        /// 通用名 MODEL VARCHAR2(200)
        /// </summary>
        private string model;
        /// <summary>
        /// 生产厂家 FACTORY varchar2(40)
        /// </summary>
        private string factory;
        /// <summary>
        /// 规格 STANDARD varchar2(250)
        /// </summary>
        private string standard;
        /// <summary>
        /// 单位 UNIT VARCHAR2(40)
        /// </summary>
        private string unit;
        /// <summary>
        /// 金额 MONEY NUMBER(16,4)
        /// </summary>
        private double money;
        /// <summary>
        /// 减免金额 REDUCE_MONEY NUMBER(16,4)
        /// </summary>
        private double reduce_money;
        /// <summary>
        /// 使用标志 USAGE_FLAG VARCHAR2(1)
        /// </summary>
        private string usage_flag;
        /// <summary>
        /// 使用天数 USAGE_DAYS NUMBER
        /// </summary>
        private int usage_days;
        /// <summary>
        /// 对方流水号住院为住院号门诊为挂号流水号 OPP_SERIAL_FEE VARCHAR2(20)
        /// </summary>
        private string opp_serial_fee;
        /// <summary>
        /// 操作人 INPUT_STAFF VARCHAR2(8)
        /// </summary>
        private string input_staff;
        /// <summary>
        /// 操作人姓名 INPUT_NAME VARCHAR2(8)
        /// </summary>
        private string input_name;
        /// <summary>
        /// 操作日期 INPUT_DATE DATE
        /// </summary>
        private DateTime input_date;
        /// <summary>
        /// 医院项目序号HOS_SERIAL VARCHAR2(16)
        /// </summary>
        private string hos_serial;
        /// <summary>
        /// 交易流水号如果是通过读医保卡取得的数据，则可以通过该栏记录当次交易流水号，用于后续更新交易结果 TRADE_NO VARCHAR2(20)
        /// </summary>
        private string trade_no;
        /// <summary>
        /// 交易标志只读接口不需要填写交易标志TRANS_flag
        /// 确认上传，医院根据交易情况确认，交易成功用1失败用0未确认或者需要社保回退用2 Varchar2(1)
        /// </summary>
        private string trans_flag;
        /// <summary>
        /// 单位剂量
        /// </summary>
        private string dosage;
        /// <summary>
        /// 是否冻结患者的医保账户(1 是 2 否)
        /// </summary>
        private string frozen_flag;
        /// <summary>
        /// 需冻结医保账户对应的收费项目的院内系统记录的流水号
        /// </summary>
        private string frozen_serial_fee;
        /// <summary>
        /// 单价（ 支付的基本类型为二位小数，此处扩展到 4 位小数主要为了计算便 捷性， 减少省市县院内系统及中心的计算误差。）
        /// </summary>
        private double price;

        /// <summary>
        /// Takes a reader but reads nothing from it, so a record passed here keeps its current
        /// values.
        /// </summary>
        public void Fill(IDataReader datareader)
        {

        }

        /// <summary>
        /// 院内定点医疗机构 HOSPITAL_ID VARCHAR2(8)
        /// </summary>
        public string Hospital_id
        {
            get
            {
                return hospital_id;
            }
            set
            {
                hospital_id = value;
            }
        }
        /// <summary>
        /// 院内系统流水号（为end用 校验 唯一性） SERIAL_FEE VARCHAR2(20)
        /// </summary>
        public string Serial_fee
        {
            get
            {
                return serial_fee;
            }
            set
            {
                serial_fee = value;
            }
        }
        /// <summary>
        /// 申请YB服务的事务流水号记录每一次的YBserial_service VARCHAR2(20)
        /// </summary>
        public string Serial_apply
        {
            get
            {
                return serial_apply;
            }
            set
            {
                serial_apply = value;
            }
        }
        /// <summary>
        /// Fee batch exists only in this second detail class; the first detail class has no such
        /// field.
        /// </summary>
        public string Fee_batch
        {
            get
            {
                return fee_batch;
            }
            set
            {
                fee_batch = value;
            }
        }
        /// <summary>
        /// 发票收据号 SERIAL_no VARCHAR2(20)
        /// </summary>
        public string Serial_no
        {
            get
            {
                return serial_no;
            }
            set
            {
                serial_no = value;
            }
        }
        /// <summary>
        /// 处方号 记录处方号 RECIPE_no VARCHAR2(20)
        /// </summary>
        public string Recipe_no
        {
            get
            {
                return recipe_no;
            }
            set
            {
                recipe_no = value;
            }
        }
        /// <summary>
        /// 医师姓名 DOCTOR_name VARCHAR2(12)
        /// </summary>
        public string Doctor_name
        {
            get
            {
                return doctor_name;
            }
            set
            {
                doctor_name = value;
            }
        }
        /// <summary>
        /// 费用发生时间  FEE_DATE DATE
        /// </summary>
        public DateTime Fee_date
        {
            get
            {
                return fee_date;
            }
            set
            {
                fee_date = value;
            }
        }
        /// <summary>
        /// 费用类别详见附件1中费用类别代码定义表 STAT_TYPE VARCHAR2(4)
        /// </summary>
        public string Stat_type
        {
            get
            {
                return stat_type;
            }
            set
            {
                stat_type = value;
            }
        }
        /// <summary>
        /// 医保医药项目类别1-药品、2-诊疗、3-服务设施（1、5 检查）*医保规定的药品类型（如西药或者成药等）和诊疗类型（如检查）和大理州服务设施（如一次性耗材）分类方式不一致 正常应该为药品类型和诊疗类型，目前根据接口要求药品类型1，诊疗项目2，目前诊疗中所有项目均为2，待医保调整分类 MEDI_ITEM_TYPE varchar2(2)
        /// </summary>
        public string Medi_item_type
        {
            get
            {
                return medi_item_type;
            }
            set
            {
                medi_item_type = value;
            }
        }
        /// <summary>
        /// 医院支付方式1-不需转账2-医院挂账3-医院现金4医保账户科室号  DEFRAY_type VARCHAR2(4)
        /// </summary>
        public string Defray_type
        {
            get
            {
                return defray_type;
            }
            set
            {
                defray_type = value;
            }
        }
        /// <summary>
        /// 院内项目自编码 His_item_CODE VARCHAR2(40)
        /// </summary>
        public string His_item_code
        {
            get
            {
                return his_item_code;
            }
            set
            {
                his_item_code = value;
            }
        }
        /// <summary>
        /// 院内项目名称 His_item_NAME VARCHAR2(40)
        /// </summary>
        public string His_item_name
        {
            get
            {
                return his_item_name;
            }
            set
            {
                his_item_name = value;
            }
        }
        /// <summary>
        /// 医保项目编码 item_CODE VARCHAR2(40)
        /// </summary>
        public string Item_code
        {
            get
            {
                return item_code;
            }
            set
            {
                item_code = value;
            }
        }
        /// <summary>
        /// 医保项目名称 item_NAME VARCHAR2(40)
        /// </summary>
        public string Item_name
        {
            get
            {
                return item_name;
            }
            set
            {
                item_name = value;
            }
        }
        /// <summary>
        /// 通用名 MODEL VARCHAR2(200)
        /// </summary>
        public string Model
        {
            get
            {
                return model;
            }
            set
            {
                model = value;
            }
        }
        /// <summary>
        /// 生产厂家 FACTORY varchar2(40)
        /// </summary>
        public string Factory
        {
            get
            {
                return factory;
            }
            set
            {
                factory = value;
            }
        }
        /// <summary>
        /// 规格 STANDARD varchar2(250)
        /// </summary>
        public string Standard
        {
            get
            {
                return standard;
            }
            set
            {
                standard = value;
            }
        }
        /// <summary>
        /// 单位 UNIT VARCHAR2(40)
        /// </summary>
        public string Unit
        {
            get
            {
                return unit;
            }
            set
            {
                unit = value;
            }
        }
        /// <summary>
        /// 金额 MONEY NUMBER(16,4)
        /// </summary>
        public double Money
        {
            // A double, like Money in the first detail class, so the same rounding to four places
            // applies when comparing totals.
            get
            {
                return money;
            }
            set
            {
                money = value;
            }
        }
        /// <summary>
        /// 减免金额 REDUCE_MONEY NUMBER(16,4)
        /// </summary>
        public double Reduce_money
        {
            get
            {
                return reduce_money;
            }
            set
            {
                reduce_money = value;
            }
        }
        /// <summary>
        /// 使用标志 USAGE_FLAG VARCHAR2(1)
        /// </summary>
        public string Usage_flag
        {
            get
            {
                return usage_flag;
            }
            set
            {
                usage_flag = value;
            }
        }
        /// <summary>
        /// 使用天数 USAGE_DAYS NUMBER
        /// </summary>
        public int Usage_days
        {
            get
            {
                return usage_days;
            }
            set
            {
                usage_days = value;
            }
        }
        /// <summary>
        /// 对方流水号住院为住院号门诊为挂号流水号 OPP_SERIAL_FEE VARCHAR2(20)
        /// </summary>
        public string Opp_serial_fee
        {
            get
            {
                return opp_serial_fee;
            }
            set
            {
                opp_serial_fee = value;
            }
        }
        /// <summary>
        /// 操作人 INPUT_STAFF VARCHAR2(8)
        /// </summary>
        public string Input_staff
        {
            get
            {
                return input_staff;
            }
            set
            {
                input_staff = value;
            }
        }
        /// <summary>
        /// 操作人姓名 INPUT_NAME VARCHAR2(8)
        /// </summary>
        public string Input_name
        {
            get
            {
                return input_name;
            }
            set
            {
                input_name = value;
            }
        }
        /// <summary>
        /// 操作日期 INPUT_DATE DATE
        /// </summary>
        public DateTime Input_date
        {
            get
            {
                return input_date;
            }
            set
            {
                input_date = value;
            }
        }
        /// <summary>
        /// 医院项目序号HOS_SERIAL VARCHAR2(16)
        /// </summary>
        public string Hos_serial
        {
            get
            {
                return hos_serial;
            }
            set
            {
                hos_serial = value;
            }
        }
        /// <summary>
        /// 交易流水号如果是通过读医保卡取得的数据，则可以通过该栏记录当次交易流水号，用于后续更新交易结果 TRADE_NO VARCHAR2(20)
        /// </summary>
        public string Trade_no
        {
            get
            {
                return trade_no;
            }
            set
            {
                trade_no = value;
            }
        }
        /// <summary>
        /// 交易标志只读接口不需要填写交易标志TRANS_flag确认上传，医院根据交易情况确认，交易成功用1失败用0未确认或者需要社保回退用2 Varchar2(1)
        /// </summary>
        public string Trans_flag
        {
            get
            {
                return trans_flag;
            }
            set
            {
                trans_flag = value;
            }
        }
        /// <summary>
        /// Field comment calls this unit dose; in the outpatient detail class the Dosage field is
        /// commented as form, so the two should not be assumed to match.
        /// </summary>
        public string Dosage
        {
            get
            {
                return dosage;
            }
            set
            {
                dosage = value;
            }
        }
        /// <summary>
        /// 1 means freeze the patient's insurance account and 2 means do not; no other value is
        /// checked here.
        /// </summary>
        public string Frozen_flag
        {
            get
            {
                return frozen_flag;
            }
            set
            {
                frozen_flag = value;
            }
        }
        /// <summary>
        /// Serial of the fee line whose account is to be frozen; it only has meaning when
        /// Frozen_flag is 1.
        /// </summary>
        public string Frozen_serial_fee
        {
            get
            {
                return frozen_serial_fee;
            }
            set
            {
                frozen_serial_fee = value;
            }
        }
        /// <summary>
        /// The field comment says price is kept to four places even though payments settle at two,
        /// to reduce rounding differences between systems.
        /// </summary>
        public double Price
        {
            get
            {
                return price;
            }
            set
            {
                price = value;
            }
        }
    }
}
