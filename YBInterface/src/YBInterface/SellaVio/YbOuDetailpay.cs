/*
 * Carries twelve string values for one row, such as hospital, fund, batch and serial identifiers,
 * a pay date and an amount, alongside an integer ID. Every setter stores its value unchanged, so
 * nothing here checks format, range or null, and an unset value reads null. Fill reads nothing
 * from the reader it receives, so callers populate the object property by property.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using AlneDor.Model;

namespace YBInterface.SellaVio
{
    ///<summary>
    ///表YB_OU_DETAILPAY的数据实体
    ///</summary>
    [Serializable]
	public class YbOuDetailpay : BaseModel
    {
		#region Method

        #region IModel 成员
        public override void Fill(IDataReader dr)
        {

        }
        #endregion

        #endregion

        #region Proprety
        protected string  _hospital_id;
        public string  Hospital_id
        {
            get { return _hospital_id; }
            set { _hospital_id = value; }
        }
        protected string  _label_flag;
        public string  Label_flag
        {
            get { return _label_flag; }
            set { _label_flag = value; }
        }
        protected string  _fee_batch;
        public string  Fee_batch
        {
            get { return _fee_batch; }
            set { _fee_batch = value; }
        }
        protected string  _fund_id;
        public string  Fund_id
        {
            get { return _fund_id; }
            set { _fund_id = value; }
        }
        protected string  _serial_pay;
        public string  Serial_pay
        {
            get { return _serial_pay; }
            set { _serial_pay = value; }
        }
        /// <summary>
        /// Pay_date is text, not DateTime, so whatever layout the caller supplies is kept as is,
        /// and any date comparison or arithmetic has to parse it first.
        /// </summary>
        protected string _pay_date;
        public string  Pay_date
        {
            get { return _pay_date; }
            set { _pay_date = value; }
        }
        protected string  _policy_item_code;
        public string  Policy_item_code
        {
            get { return _policy_item_code; }
            set { _policy_item_code = value; }
        }
        protected string  _serial_fee;
        public string  Serial_fee
        {
            get { return _serial_fee; }
            set { _serial_fee = value; }
        }
        /// <summary>
        /// Real_pay is a string here while YbPayInfo keeps it as a double, so moving a value across
        /// needs a parse; double.Parse throws on an empty string and on null.
        /// </summary>
        protected string  _real_pay;
        public string  Real_pay
        {
            get { return _real_pay; }
            set { _real_pay = value; }
        }
        protected string  _serial_no;
        public string  Serial_no
        {
            get { return _serial_no; }
            set { _serial_no = value; }
        }
        protected string  _trans_flag;
        public string  Trans_flag
        {
            get { return _trans_flag; }
            set { _trans_flag = value; }
        }
        protected string  _pay_ordinal;
        public string  Pay_ordinal
        {
            get { return _pay_ordinal; }
            set { _pay_ordinal = value; }
        }
        /// <summary>
        /// ID overrides the base property and only stores and returns this field, which reads 0 on
        /// a new instance until something assigns it.
        /// </summary>
        protected int _iD;
        public override int ID
        {
            get { return _iD; }
            set { _iD = value; }
        }
        #endregion
    }
}
