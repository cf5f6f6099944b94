using System.Data;
using AlneDor.Model;

namespace YBInterface.SellaVio
{
    /// <summary>
    /// 交易出参
    /// </summary>
    public class OuCancleBizInfo : BaseModel
    {
        /// <summary>
        /// 医疗机构代码
        /// </summary>
        private string _hospital_id;

        /// <summary>
        /// 流水号
        /// </summary>
        private string _serial_no;

        /// <summary>
        /// 交易类型
        /// </summary>
        private string _biz_type;

        /// <summary>
        /// 人员姓名
        /// </summary>
        private string _name;

        /// <summary>
        /// 性别
        /// </summary>
        private string _sex;

        /// <summary>
        /// 身份证号
        /// </summary>
        private string _idcard;

        /// <summary>
        /// 单位编号
        /// </summary>
        private string _corp_id;

        /// <summary>
        /// 单位名称
        /// </summary>
        private string _corp_name;
        /// <summary>
        /// 待遇类型
        /// </summary>
        private string _treatment_type;

        /// <summary>
        /// 挂号日期
        /// </summary>
        private string _reg_date;

        /// <summary>
        /// 开始日期
        /// </summary>
        private string _begin_date;

        /// <summary>
        /// 结束日期
        /// </summary>
        private string _end_date;

        /// <summary>
        /// 结算日期
        /// </summary>
        private string _fin_date;
        /// <summary>
        /// 挂号人员
        /// </summary>
        private string _reg_staff;

        /// <summary>
        /// HIS病人ID
        /// </summary>
        private string _patient_id;

        /// <summary>
        /// 申请单流水号
        /// </summary>
        private string _serial_apply;

        /// <summary>
        /// 特定病标志
        /// </summary>
        private string _disease;

        /// <summary>
        /// HIS系统流水号
        /// </summary>
        private string _fee_batch;

        /// <summary>
        /// 住院科室代码
        /// </summary>
        private string _in_dept;

        /// <summary>
        /// 住院科室名称
        /// </summary>
        private string _in_dept_name;

        /// <summary>
        /// 住院病区代码
        /// </summary>
        private string _in_area;

        /// <summary>
        /// 住院病区名称
        /// </summary>
        private string _in_area_name;

        /// <summary>
        /// 床位号
        /// </summary>
        private string _in_bed;
        /// <summary>
        /// 床位类别
        /// </summary>
        private string _bed_type;

        /// <summary>
        /// 住院诊断
        /// </summary>
        private string _in_disease;

        /// <summary>
        /// 锁标志
        /// </summary>
        private string _lock_flag;

        /// <summary>
        /// 费用合计
        /// </summary>
        private string _sum_fee;             

        /// <summary>
        /// 医疗机构代码
        /// </summary>
        public string hospital_id
        {
            // Transaction output record; all fields are text, totals and dates included.
            get { return _hospital_id; }
            set { _hospital_id = value; }
        }

        /// <summary>
        /// 流水号
        /// </summary>
        public string serial_no
        {
            get { return _serial_no; }
            set { _serial_no = value; }
        }

        /// <summary>
        /// 交易类型
        /// </summary>
        public string biz_type
        {
            get { return _biz_type; }
            set { _biz_type = value; }
        }

        /// <summary>
        /// 人员姓名
        /// </summary>
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// 性别
        /// </summary>
        public string sex
        {
            get { return _sex; }
            set { _sex = value; }
        }

        /// <summary>
        /// 身份证号
        /// </summary>
        public string idcard
        {
            get { return _idcard; }
            set { _idcard = value; }
        }

        /// <summary>
        /// 单位编号
        /// </summary>
        public string corp_id
        {
            get { return _corp_id; }
            set { _corp_id = value; }
        }

        /// <summary>
        /// 单位名称
        /// </summary>
        public string corp_name
        {
            get { return _corp_name; }
            set { _corp_name = value; }
        }

        /// <summary>
        /// 待遇类型
        /// </summary>
        public string treatment_type
        {
            get { return _treatment_type; }
            set { _treatment_type = value; }
        }

        /// <summary>
        /// 挂号日期
        /// </summary>
        public string reg_date
        {
            // Registration, start, end and settlement dates are text and need parsing before they
            // are compared.
            get { return _reg_date; }
            set { _reg_date = value; }
        }

        /// <summary>
        /// 开始日期
        /// </summary>
        public string begin_date
        {
            get { return _begin_date; }
            set { _begin_date = value; }
        }

        /// <summary>
        /// 结束日期
        /// </summary>
        public string end_date
        {
            get { return _end_date; }
            set { _end_date = value; }
        }

        /// <summary>
        /// 结算日期
        /// </summary>
        public string fin_date
        {
            get { return _fin_date; }
            set { _fin_date = value; }
        }

        /// <summary>
        /// 挂号人员
        /// </summary>
        public string reg_staff
        {
            get { return _reg_staff; }
            set { _reg_staff = value; }
        }

        /// <summary>
        /// HIS病人ID
        /// </summary>
        public string patient_id
        {
            get { return _patient_id; }
            set { _patient_id = value; }
        }

        /// <summary>
        /// 申请单流水号
        /// </summary>
        public string serial_apply
        {
            get { return _serial_apply; }
            set { _serial_apply = value; }
        }

        /// <summary>
        /// 特定病标志
        /// </summary>
        public string disease
        {
            get { return _disease; }
            set { _disease = value; }
        }

        /// <summary>
        /// HIS系统流水号
        /// </summary>
        public string fee_batch
        {
            get { return _fee_batch; }
            set { _fee_batch = value; }
        }

        /// <summary>
        /// 住院科室代码
        /// </summary>
        public string in_dept
        {
            // The inpatient department, ward and bed fields share this record with the outpatient
            // fields.
            get { return _in_dept; }
            set { _in_dept = value; }
        }

        /// <summary>
        /// 住院科室名称
        /// </summary>
        public string in_dept_name
        {
            get { return _in_dept_name; }
            set { _in_dept_name = value; }
        }

        /// <summary>
        /// 住院病区代码
        /// </summary>
        public string in_area
        {
            get { return _in_area; }
            set { _in_area = value; }
        }

        /// <summary>
        /// 住院病区名称
        /// </summary>
        public string in_area_name
        {
            get { return _in_area_name; }
            set { _in_area_name = value; }
        }

        /// <summary>
        /// 床位号
        /// </summary>
        public string in_bed
        {
            get { return _in_bed; }
            set { _in_bed = value; }
        }

        /// <summary>
        /// 床位类别
        /// </summary>
        public string bed_type
        {
            get { return _bed_type; }
            set { _bed_type = value; }
        }

        /// <summary>
        /// 住院诊断
        /// </summary>
        public string in_disease
        {
            get { return _in_disease; }
            set { _in_disease = value; }
        }

        /// <summary>
        /// 锁标志
        /// </summary>
        public string lock_flag
        {
            // The lock flag is passed through as text and nothing here acts on it.
            get { return _lock_flag; }
            set { _lock_flag = value; }
        }

        /// <summary>
        /// 费用合计
        /// </summary>
        public string sum_fee
        {
            // The fee total is text, so it needs a parse before any sum.
            get { return _sum_fee; }
            set { _sum_fee = value; }
        }
        /// <summary>
        /// Fill reads nothing from the reader.
        /// </summary>
        public void Fill(IDataReader dr)
        {
            
        }
    }
}
