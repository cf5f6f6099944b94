namespace YBInterface.SellaVio
{
	/// <summary>
	/// 中心点编号原子实体
	/// </summary>
	public class YbCancelInReg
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
		private string fin_staff;
		/// <summary>
		/// 经办人姓名
		/// </summary>
		private string fin_Man;
        /// <summary>
        /// 交易流水号
        /// </summary>
        private string trade_no;
		#endregion
		#region 属性

		/// <summary>
		/// HOSPITAL_ID
		/// </summary>
		public string Hospital_id
		{
			// These four values identify the cancellation: hospital, in-hospital serial number and
			// the handling staff member. None of them is checked here.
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
        /// FIN_STAFF
        /// </summary>
        public string Fin_staff
        {
            set { fin_staff = value; }
            get { return fin_staff; }
        }
		/// <summary>
		/// FIN_MAN
		/// </summary>
		public string Fin_Man
		{
			set{ fin_Man=value;}
			get{return fin_Man;}
		}
        /// <summary>
        /// 交易流水号
        /// </summary>
        public string Trade_no
        {
            // Trade_no holds the transaction serial number of the registration being cancelled.
            set { trade_no = value; }
            get { return trade_no; }
        }
       #endregion
    }
}
