/*
 * Holds one fee category row: the Stat_type code, its Stat_name and three doubles, Zfy, Qzf and
 * Blzf, each behind a property that stores it unchanged. As a BaseModel subclass its ID always
 * reads 0 and drops writes. Fill reads nothing, so the caller assigns every value.
 */
using System.Data;
using AlneDor.Model;
using YBInterface.SellaVio;
namespace YBInterface.SellaVio 
{
    /// <summary>
    /// Model:费用类别(YB_STAT_TYPE)
    /// </summary>
    public class YbFeeStatType : BaseModel
    {
               
		#region -------------Constructors-------
        public YbFeeStatType()
        {
        }


		#endregion
		#region ----Model Fields ----
        //STAT_TYPE
        private string stat_type;
        //STAT_NAME
        private string stat_name;
        //ZFY
        private double zfy;
        //QZF
        private double qzf;
        //BLZF
        private double blzf;
        #endregion
		#region ---- Model Properties ----

        /// <summary>
        /// Id
        /// </summary>
        public override int ID
        {
            // Every instance reports 0, so Stat_type is the only value here that differs per row.
            get { return 0; }
            set { }
        }



		#region IBaseModel 成员

        public override void Fill(IDataReader datareader)
        {

        }
        #endregion

        /// <summary>
        /// STAT_TYPE
        /// </summary>
        public string Stat_type
        {
            set { stat_type = value; }
            get { return stat_type; }
        }
        /// <summary>
        /// STAT_NAME
        /// </summary>
        public string Stat_name
        {
            set { stat_name = value; }
            get { return stat_name; }
        }
        /// <summary>
        /// ZFY
        /// </summary>
        public double Zfy
        {
            // Zfy, Qzf and Blzf are independent; no member computes one from the others or checks
            // their sum, and each defaults to 0.0.
            set { zfy = value; }
            get { return zfy; }
        }
        /// <summary>
        /// QZF
        /// </summary>
        public double Qzf
        {
            set { qzf = value; }
            get { return qzf; }
        }
        /// <summary>
        /// BLZF
        /// </summary>
        public double Blzf
        {
            set { blzf = value; }
            get { return blzf; }
        }
        #endregion Model
    }
}
