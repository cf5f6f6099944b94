/*
 * Carries one row of the check table named in the class summary as sixteen private fields, each
 * behind a property that stores and returns the value unchanged. As a BaseModel subclass it
 * overrides ID to always return 0 and ignore writes. It also overrides Fill with an empty body, so
 * values arrive only through the setters after the empty constructor.
 */
using System;
using System.Data;
using AlneDor.Model;
using YBInterface.SellaVio;
namespace YBInterface.SellaVio 
{
    /// <summary>
    /// Model:医保等诸方核对表(YB_BS_ITEM_MARRY)
    /// </summary>
    public class YbBsItemMarryInfo : BaseModel
    {
               
		#region -------------Constructors-------
        /// <summary>
        /// Leaves the strings null, Hosp_price 0.0 and both dates DateTime.MinValue.
        /// </summary>
        public YbBsItemMarryInfo()
        {
        }

		#endregion
		#region ----Model Fields ----
        //SERIAL_MATCH
        private string serial_match;
        //MATCH_TYPE
        private string match_type;
        //ITEM_CODE
        private string item_code;
        //ITEM_NAME
        private string item_name;
        //MODEL
        private string model;
        //HOSPITAL_ID
        private string hospital_id;
        //HOSP_CODE
        private string hosp_code;
        //HOSP_NAME
        private string hosp_name;
        //HOSP_MODEL
        private string hosp_model;
        //HOSP_STANDARD
        private string hosp_standard;
        //HOSP_PRICE
        private double hosp_price;
        //HOSP_FLAG
        private string hosp_flag;
        //STAPLE_FLAG
        private string staple_flag;
        //EFFECT_DATE
        private DateTime effect_date;
        //EXPIRE_DATE
        private DateTime expire_date;
        //AUDIT_FLAG
        private string audit_flag;

        #endregion
		#region ---- Model Properties ----

        /// <summary>
        /// ID
        /// </summary>
        public override int ID
        {
            // The same constant for every instance, so ID cannot be used to tell rows apart.
            get { return 0; }
            // Writes are discarded.
            set { }
        }

		#region IBaseModel 成员

        /// <summary>
        /// No column is read from the reader, so calling Fill leaves every property as it was.
        /// </summary>
        public override void Fill(IDataReader datareader)
        {

        }
        #endregion

        /// <summary>
        /// SERIAL_MATCH
        /// </summary>
        public string Serial_match
        {
            set { serial_match = value; }
            get { return serial_match; }
        }
        /// <summary>
        /// MATCH_TYPE
        /// </summary>
        public string Match_type
        {
            set { match_type = value; }
            get { return match_type; }
        }
        /// <summary>
        /// ITEM_CODE
        /// </summary>
        public string Item_code
        {
            set { item_code = value; }
            get { return item_code; }
        }
        /// <summary>
        /// ITEM_NAME
        /// </summary>
        public string Item_name
        {
            set { item_name = value; }
            get { return item_name; }
        }
        /// <summary>
        /// MODEL
        /// </summary>
        public string Model
        {
            set { model = value; }
            get { return model; }
        }
        /// <summary>
        /// HOSPITAL_ID
        /// </summary>
        public string Hospital_id
        {
            set { hospital_id = value; }
            get { return hospital_id; }
        }
        /// <summary>
        /// HOSP_CODE
        /// </summary>
        public string Hosp_code
        {
            set { hosp_code = value; }
            get { return hosp_code; }
        }
        /// <summary>
        /// HOSP_NAME
        /// </summary>
        public string Hosp_name
        {
            set { hosp_name = value; }
            get { return hosp_name; }
        }
        /// <summary>
        /// HOSP_MODEL
        /// </summary>
        public string Hosp_model
        {
            set { hosp_model = value; }
            get { return hosp_model; }
        }
        /// <summary>
        /// HOSP_STANDARD
        /// </summary>
        public string Hosp_standard
        {
            set { hosp_standard = value; }
            get { return hosp_standard; }
        }
        /// <summary>
        /// HOSP_PRICE
        /// </summary>
        public double Hosp_price
        {
            // Hosp_price is a double, so 0.1 + 0.2 is held as a binary fraction and does not
            // compare equal to 0.3; no rounding happens here.
            set { hosp_price = value; }
            get { return hosp_price; }
        }
        /// <summary>
        /// HOSP_FLAG
        /// </summary>
        public string Hosp_flag
        {
            // Hosp_flag is a free string; any value, including null or empty, is stored as given.
            set { hosp_flag = value; }
            get { return hosp_flag; }
        }
        /// <summary>
        /// STAPLE_FLAG
        /// </summary>
        public string Staple_flag
        {
            // Staple_flag and Audit_flag are strings here, whereas YbBsItemIsMarryInfo holds both
            // as ints, so moving values between the two classes needs a conversion.
            set { staple_flag = value; }
            get { return staple_flag; }
        }
        /// <summary>
        /// EFFECT_DATE
        /// </summary>
        public DateTime Effect_date
        {
            // Effect_date and Expire_date are set separately and are never checked against each
            // other; when unset, both read DateTime.MinValue.
            set { effect_date = value; }
            get { return effect_date; }
        }
        /// <summary>
        /// EXPIRE_DATE
        /// </summary>
        public DateTime Expire_date
        {
            set { expire_date = value; }
            get { return expire_date; }
        }
        /// <summary>
        /// AUDIT_FLAG
        /// </summary>
        public string Audit_flag
        {
            set { audit_flag = value; }
            get { return audit_flag; }
        }
        #endregion Model
    }
}
