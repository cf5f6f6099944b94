namespace YBInterface.SellaVio
{
	/// <summary>
	/// 住院医保收费删除明细账数据
	/// </summary>
	public class YbDeleteExpenses
	{
		#region 实体
		/// <summary>
		/// 医疗机构编号
		/// </summary>
		private string hospital_id;
		/// <summary>
		/// 医院内部就诊流水
		/// </summary>
		private string serial_no;
		/// <summary>
		/// 经办人
		/// </summary>
		private string reg_staff;
		/// <summary>
		/// 经办人姓名
		/// </summary>
		private string reg_man;
		#endregion
		#region 属性

		/// <summary>
		/// HOSPITAL_ID
		/// </summary>
		public string Hospital_id
		{
			// Hospital, serial number and staff together identify which inpatient fee detail to
			// delete. None of them is checked here.
			set{ hospital_id=value;}
			get{return hospital_id;}
		}

		/// <summary>
		/// SERIAL_NO
		/// </summary>
		public string Serial_no
		{
			set{ serial_no=value;}
			get{return serial_no;}
		}

		/// <summary>
		/// REG_STAFF
		/// </summary>
		public string Reg_staff
		{
			set{ reg_staff=value;}
			get{return reg_staff;}
		}

		/// <summary>
		/// REG_MAN
		/// </summary>
		public string Reg_man
		{
			set{ reg_man=value;}
			get{return reg_man;}
		}
		#endregion
	}
}
