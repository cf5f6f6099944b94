/*
 * Stores sixteen string values for one row plus an integer ID. All of the string backing fields
 * are public, so they can be read or written directly as well as through the properties. Setters
 * keep values unchanged and Fill reads nothing, so the caller must assign each value and an
 * unassigned one stays null.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using AlneDor.Model;

namespace YBInterface.SellaVio
{
    ///<summary>
    ///表YB_OU_PAYINFO2的数据实体
    ///</summary>
    [Serializable]
	public class YbOuPayinfo2 : BaseModel
    {
		#region Method

        #region IModel 成员
        public override void Fill(IDataReader dr)
        {
           
        }
        #endregion

        #endregion

        #region Proprety
        public string _hospital_id;
        public string  Hospital_id
        {
            get { return _hospital_id; }
            set { _hospital_id = value; }
        }
        public string _serial_no;
        public string  Serial_no
        {
            get { return _serial_no; }
            set { _serial_no = value; }
        }
        /// <summary>
        /// Names such as zyzje and qfje are used as they stand; each holds whatever text is set,
        /// and an unset one reads null rather than zero, so adding them up means null checks and
        /// parsing first.
        /// </summary>
        public string zyzje;
        public string  Zyzje
        {
            get { return zyzje; }
            set { zyzje = value; }
        }
        public string sbzfje;
        public string  Sbzfje
        {
            get { return sbzfje; }
            set { sbzfje = value; }
        }
        public string zhzfje;
        public string  Zhzfje
        {
            get { return zhzfje; }
            set { zhzfje = value; }
        }
        public string bfxmzfje;
        public string  Bfxmzfje
        {
            get { return bfxmzfje; }
            set { bfxmzfje = value; }
        }
        public string qfje;
        public string  Qfje
        {
            get { return qfje; }
            set { qfje = value; }
        }
        /// <summary>
        /// Grzfje1, Grzfje2 and Grzfje3 are independent fields; nothing ties their values to one
        /// another or to any other property here.
        /// </summary>
        public string grzfje1;
        public string  Grzfje1
        {
            get { return grzfje1; }
            set { grzfje1 = value; }
        }
        public string grzfje2;
        public string  Grzfje2
        {
            get { return grzfje2; }
            set { grzfje2 = value; }
        }
        public string grzfje3;
        public string  Grzfje3
        {
            get { return grzfje3; }
            set { grzfje3 = value; }
        }
        public string cxzfje;
        public string  Cxzfje
        {
            get { return cxzfje; }
            set { cxzfje = value; }
        }
        public string yydfje;
        public string  Yydfje
        {
            get { return yydfje; }
            set { yydfje = value; }
        }
        public string cash_pay_com;
        public string  Cash_pay_com
        {
            get { return cash_pay_com; }
            set { cash_pay_com = value; }
        }
        public string acct_pay_com;
        public string  Acct_pay_com
        {
            get { return acct_pay_com; }
            set { acct_pay_com = value; }
        }
        public string acct_pay_owm;
        public string  Acct_pay_owm
        {
            get { return acct_pay_owm; }
            set { acct_pay_owm = value; }
        }
        public string cash_pay_owm;
        public string  Cash_pay_owm
        {
            get { return cash_pay_owm; }
            set { cash_pay_owm = value; }
        }
        /// <summary>
        /// iD is protected while the other fields are public, so outside code can change ID only
        /// through the override.
        /// </summary>
        protected int iD;
        public override int ID
        {
            get { return iD; }
            set { iD = value; }
        }
        #endregion
    }
}
