/*
 * Carries one row of the rule table named in the class summary as nineteen private fields, each
 * behind a property that stores and returns the value with no check or conversion. It derives from
 * BaseModel, but its ID override always returns 0 and its Fill override reads no column. A caller
 * therefore fills every property itself after the parameterless constructor. Until then strings
 * are null, int flags 0, Self_scale 0.0 and both dates DateTime.MinValue.
 */
using System;
using System.Data;
using AlneDor.Model;
using YBInterface.SellaVio;
namespace YBInterface.SellaVio 
{
    /// <summary>
    /// 医保等诸方对照规则表 (YB_BS_ITEM_ISMARRY)
    /// </summary>
    public class YbBsItemIsMarryInfo : BaseModel
    {
               
		#region -------------Constructors-------
        /// <summary>
        /// Sets nothing, so each field starts at its type default.
        /// </summary>
        public YbBsItemIsMarryInfo()
        {
        }

		#endregion
		#region ----Model Fields ----
        //HOSP_CODE
        private string hosp_code;
        //HOSP_NAME
        private string hosp_name;
        //HOSP_MODEL
        private string hosp_model;
        //STAT_TYPE
        private string stat_type;
        //ITEM_NAME
        private string item_name;
        //MODEL_NAME
        private string model_name;
        //SERIAL_MATCH
        private string serial_match;
        //VALID_FLAG
        private int valid_flag;
        //AUDIT_FLAG
        private int audit_flag;
        //MATCH_TYPE
        private string match_type;
        //STAPLE_FLAG
        private int staple_flag;
        //SELF_SCALE
        private double self_scale;
        //SP_TYPE
        private string sp_type;
        //ITEM_CODE
        private string item_code;
        //DEFRAY_TYPE
        private string defray_type;
        //DEFRAY_TYPE_SP
        private string defray_type_sp;
        //HOSPITAL_ID
        private string hospital_id;
        //EFFECT_DATE
        private DateTime effect_date;
        //EXPIRE_DATE
        private DateTime expire_date;
        #endregion

		#region ---- Model Properties ----

        /// <summary>
        /// ID
        /// </summary>
        public override int ID
        {
            // Every instance reports 0, so ID never tells one rule row from another.
            get { return 0; }
            // The assigned value is dropped, so a later read still yields 0.
            set { }
        }

		#region IBaseModel 成员

        /// <summary>
        /// No column is read and no property changes; the reader stays at whatever row the caller
        /// left it on.
        /// </summary>
        public override void Fill(IDataReader datareader)
        {

        }
        #endregion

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
        /// STAT_TYPE
        /// </summary>
        public string Stat_type
        {
            set { stat_type = value; }
            get { return stat_type; }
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
        /// MODEL_NAME
        /// </summary>
        public string Model_name
        {
            set { model_name = value; }
            get { return model_name; }
        }
        /// <summary>
        /// SERIAL_MATCH
        /// </summary>
        public string Serial_match
        {
            set { serial_match = value; }
            get { return serial_match; }
        }
        /// <summary>
        /// VALID_FLAG
        /// </summary>
        public int Valid_flag
        {
            // Valid_flag is an int here, while YbBsZLItem keeps Valid_flag as a string, so copying
            // between them needs a conversion.
            set { valid_flag = value; }
            get { return valid_flag; }
        }
        /// <summary>
        /// AUDIT_FLAG
        /// </summary>
        public int Audit_flag
        {
            // Audit_flag is an int in this class but a string in YbBsItemMarryInfo and YbBsZLItem.
            set { audit_flag = value; }
            get { return audit_flag; }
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
        /// STAPLE_FLAG
        /// </summary>
        public int Staple_flag
        {
            // Staple_flag is an int here and in YbBsYPItem, but a string in YbBsItemMarryInfo and
            // YbBsZLItem.
            set { staple_flag = value; }
            get { return staple_flag; }
        }
        /// <summary>
        /// SELF_SCALE
        /// </summary>
        public double Self_scale
        {
            // Stored as a double with no range check; 0.2 and 20 are both kept exactly as given,
            // so the scale convention rests with whoever assigns it.
            set { self_scale = value; }
            get { return self_scale; }
        }
        /// <summary>
        /// SP_TYPE
        /// </summary>
        public string Sp_type
        {
            set { sp_type = value; }
            get { return sp_type; }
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
        /// DEFRAY_TYPE
        /// </summary>
        public string Defray_type
        {
            set { defray_type = value; }
            get { return defray_type; }
        }
        /// <summary>
        /// DEFRAY_TYPE_SP
        /// </summary>
        public string Defray_type_sp
        {
            set { defray_type_sp = value; }
            get { return defray_type_sp; }
        }
        /// <summary>
        /// HOSPITAL_ID
        /// </summary>
        public string Hospital_id
        {
            // Hospital_id is a separate field from Hosp_code; setting one leaves the other
            // unchanged.
            set { hospital_id = value; }
            get { return hospital_id; }
        }
        /// <summary>
        /// EFFECT_DATE
        /// </summary>
        public DateTime Effect_date
        {
            // Effect_date and Expire_date are independent: nothing here keeps Effect_date before
            // Expire_date, and an unset date reads DateTime.MinValue.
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
        #endregion Model
    }
}
