/*
 * Pairs Fund_name with a Real_pay amount, both as strings, plus an integer ID; Fill reads nothing,
 * so callers set the values directly.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using AlneDor.Model;
namespace YBInterface.SellaVio
{
    ///<summary>
    ///表YB_OU_PAYINFO的数据实体
    ///</summary>
    [Serializable]
	public class YbOuPayinfo : BaseModel
    {
        #region Method

        #region IModel 成员
        public override void Fill(IDataReader dr)
        {
           
        }
        #endregion

        #endregion

        #region Proprety
        public string fund_name;
        public string Fund_name
        {
            get { return fund_name; }
            set { fund_name = value; }
        }
        /// <summary>
        /// Real_pay is text here; turning it into YbPayInfo's double Real_pay needs a parse that
        /// throws on null or empty input.
        /// </summary>
        public string real_pay;
        public string Real_pay
        {
            get { return real_pay; }
            set { real_pay = value; }
        }
        protected int iD;
        public override int ID
        {
            get { return iD; }
            set { iD = value; }
        }
        #endregion
    }
}
