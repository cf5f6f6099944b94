using System;

namespace YBInterface.SellaVio
{
	/// <summary>
	/// 病人离院查询历史信息表实体
	/// </summary>
	public class YbInHosInfo
	{
		#region 实体
		/// <summary>
		/// 中心点编码
		/// </summary>
		private string center_id;
		/// <summary>
		/// 医疗机构编号
		/// </summary>
		private string hospital_id;
		/// <summary>
		/// 医保编码
		/// </summary>
		private string indi_id;
		/// <summary>
		/// 业务类型
		/// </summary>
		private string biz_type;
		/// <summary>
		/// 医疗类别
		/// </summary>
		private string treatment_type; 
		/// <summary>
		/// 登记日期
		/// </summary>
		private DateTime reg_date;
		/// <summary>
		/// 经办人
		/// </summary>
		private string reg_staff;
		/// <summary>
		/// 经办人姓名
		/// </summary>
		private string reg_man;
		/// <summary>
		/// 登记标志
		/// </summary>
		private string reg_flag;
		/// <summary>
		/// 申请批准流水号
		/// </summary>
		private string serial_apply;
		/// <summary>
		/// 相关联机构编码
		/// </summary>
		private string rela_hospital_id;
		/// <summary>
		/// 相关联的医院内部流水
		/// </summary>
		private string rela_serial_no;
		/// <summary>
		/// 入院时间
		/// </summary>
		private DateTime begin_date;
		/// <summary>
		/// 本次业务次数
		/// </summary>
		private int biz_times;
		/// <summary>
		/// 病区
		/// </summary>
		private string in_dept;
		/// <summary>
		/// 病区名称
		/// </summary>
		private string in_dept_name;
		/// <summary>
		/// 床位
		/// </summary>
		private string in_bed;
		/// <summary>
		/// 床位类别
		/// </summary>
		private string bed_type;
		/// <summary>
		/// 病人ID
		/// </summary>
		private string patient_id;
		/// <summary>
		/// 交预交金
		/// </summary>
		private double foregift;
		/// <summary>
		/// 入院诊断
		/// </summary>
		private string in_disease;
		/// <summary>
		/// ICD
		/// </summary>
		private string disease;
		/// <summary>
		/// 药卡标志
		/// </summary>
		private int ic_flag;
		/// <summary>
		/// IC卡号
		/// </summary>
		private string ic_no;
		/// <summary>
		/// 备注
		/// </summary>
		private string remark;
		/// <summary>
		/// 住院区域
		/// </summary>
		private string in_area;
		/// <summary>
		/// 住院区域名称
		/// </summary>
		private string in_area_name;
		/// <summary>
		/// 人员类别
		/// </summary>
		private string pers_type;
		/// <summary>
		/// 住院类型
		/// </summary>
		private string inhosp_type;
		/// <summary>
		/// 生出状况
		/// </summary>
		private string ws_gc_flag;
        /// <summary>
        /// 险种
        /// </summary>
        private string _xse;
        /// <summary>
        /// 出生日期
        /// </summary>
        private string _xse_birth;
        /// <summary>
        /// 伤残/生育证/疾病编码
        /// </summary>
        private string _injury_borth_sn;
        /// <summary>
        /// 不合规原因
        /// </summary>
        private string _reason;
		#endregion
		#region 属性

		/// <summary>
		/// center_id
		/// </summary>
		public string Center_id
		{
			// History record for a patient's inpatient stay. Both dates start at DateTime.MinValue
			// and Biz_times and Ic_flag start at 0 until set.
			set{ center_id=value;}
			get{return center_id;}
		}
		/// <summary>
		/// hospital_id
		/// </summary>
		public string Hospital_id
		{
			set{ hospital_id=value;}
			get{return hospital_id;}
		}
		/// <summary>
		/// indi_id
		/// </summary>
		public string Indi_id
		{
			set{ indi_id=value;}
			get{return indi_id;}
		}
		/// <summary>
		/// biz_type
		/// </summary>
		public string Biz_type
		{
			set{ biz_type=value;}
			get{return biz_type;}
		}
		/// <summary>
		/// treatment_type
		/// </summary>
		public string Treatment_type
		{
			set{ treatment_type=value;}
			get{return treatment_type;}
		}
		/// <summary>
		/// reg_date
		/// </summary>
		public DateTime Reg_date
		{
			set{ reg_date=value;}
			get{return reg_date;}
		}

		/// <summary>
		/// reg_staff
		/// </summary>
		public string Reg_staff
		{
			set{ reg_staff=value;}
			get{return reg_staff;}
		}
		/// <summary>
		/// reg_man
		/// </summary>
		public string Reg_man
		{
			set{ reg_man=value;}
			get{return reg_man;}
		}
		/// <summary>
		/// reg_flag
		/// </summary>
		public string Reg_flag
		{
			set{ reg_flag=value;}
			get{return reg_flag;}
		}
		/// <summary>
		/// serial_apply
		/// </summary>
		public string Serial_apply
		{
			set{ serial_apply=value;}
			get{return serial_apply;}
		}
		/// <summary>
		/// rela_hospital_id
		/// </summary>
		public string Rela_hospital_id
		{
			set{ rela_hospital_id=value;}
			get{return rela_hospital_id;}
		}
		/// <summary>
		/// rela_serial_no
		/// </summary>
		public string Rela_serial_no
		{
			set{ rela_serial_no=value;}
			get{return rela_serial_no;}
		}
		/// <summary>
		/// begin_date
		/// </summary>
		public DateTime Begin_date
		{
			set{ begin_date=value;}
			get{return begin_date;}
		}
		/// <summary>
		/// biz_times
		/// </summary>
		public int Biz_times
		{
			// Biz_times is an int with no lower bound.
			set{ biz_times=value;}
			get{return biz_times;}
		}
		/// <summary>
		/// in_dept
		/// </summary>
		public string In_dept
		{
			set{ in_dept=value;}
			get{return in_dept;}
		}
		/// <summary>
		/// in_dept_name
		/// </summary>
		public string In_dept_name
		{
			set{ in_dept_name=value;}
			get{return in_dept_name;}
		}
		/// <summary>
		/// in_bed
		/// </summary>
		public string In_bed
		{
			set{ in_bed=value;}
			get{return in_bed;}
		}
		/// <summary>
		/// bed_type
		/// </summary>
		public string Bed_type
		{
			set{ bed_type=value;}
			get{return bed_type;}
		}
		/// <summary>
		/// patient_id
		/// </summary>
		public string Patient_id
		{
			set{ patient_id=value;}
			get{return patient_id;}
		}
		/// <summary>
		/// foregift
		/// </summary>
		public double Foregift
		{
			// Foregift is a double amount with no check that it is zero or more.
			set{ foregift=value;}
			get{return foregift;}
		}
		/// <summary>
		/// in_disease
		/// </summary>
		public string In_disease
		{
			set{ in_disease=value;}
			get{return in_disease;}
		}
		/// <summary>
		/// disease
		/// </summary>
		public string Disease
		{
			set{ disease=value;}
			get{return disease;}
		}
		/// <summary>
		/// ic_flag
		/// </summary>
		public int Ic_flag
		{
			// Ic_flag is an int, while most flags in these models are strings.
			set{ ic_flag=value;}
			get{return ic_flag;}
		}
		/// <summary>
		/// ic_no
		/// </summary>
		public string Ic_no
		{
			set{ ic_no=value;}
			get{return ic_no;}
		}
		/// <summary>
		/// remark
		/// </summary>
		public string Remark
		{
			set{ remark=value;}
			get{return remark;}
		}
		/// <summary>
		/// in_area
		/// </summary>
		public string In_area
		{
			set{ in_area=value;}
			get{return in_area;}
		}
		/// <summary>
		/// in_area_name
		/// </summary>
		public string In_area_name
		{
			set{ in_area_name=value;}
			get{return in_area_name;}
		}
		/// <summary>
		/// pers_type
		/// </summary>
		public string Pers_type
		{
			set{ pers_type=value;}
			get{return pers_type;}
		}
		/// <summary>
		/// inhosp_type
		/// </summary>
		public string Inhosp_type
		{
			set{ inhosp_type=value;}
			get{return inhosp_type;}
		}
		/// <summary>
		/// ws_gc_flag
		/// </summary>
		public string Ws_gc_flag
		{
			set{ ws_gc_flag=value;}
			get{return ws_gc_flag;}
		}
        /// <summary>
        /// xse
        /// </summary>
        public string xse
        {
            // Unlike the other properties, these last four use lower-case names over underscore
            // fields; renaming them would break any code that uses those names.
            set { _xse = value; }
            get { return _xse; }
        }
        /// <summary>
        /// xse_birth
        /// </summary>
        public string xse_birth
        {
            // xse_birth is a string, not a DateTime, so its format is whatever the caller
            // supplies.
            set { _xse_birth = value; }
            get { return _xse_birth; }
        }
        /// <summary>
        /// injury_borth_sn
        /// </summary>
        public string injury_borth_sn
        {
            set { _injury_borth_sn = value; }
            get { return _injury_borth_sn; }
        }
        /// <summary>
        /// reason
        /// </summary>
        public string reason
        {
            set { _reason = value; }
            get { return _reason; }
        }

		#endregion
	}
}
