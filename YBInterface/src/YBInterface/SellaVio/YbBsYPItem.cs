/*
 * Carries one row of the drug item table named in the class summary as twenty-six private fields,
 * each behind a property that stores and returns the value without checks. Stat_name sits beside
 * the column-backed fields, but nothing in this class sets it. As a BaseModel subclass it reports
 * ID 0 and drops ID writes. Its Fill reads nothing, so every value comes in through the setters.
 */
using System;
using System.Data;
using AlneDor.Model;
using YBInterface.SellaVio;
namespace YBInterface.SellaVio 
{
    /// <summary>
    /// Model:医保药品项目对照(YB_BS_YP_ITEM)
    /// </summary>
    public class YbBsYPItem : BaseModel
    {
               
		#region -------------Constructors-------
        /// <summary>
        /// Strings start null, the int fields and Self_scale 0, and the DateTime fields
        /// DateTime.MinValue.
        /// </summary>
        public YbBsYPItem()
        {
        }

		#endregion
		#region ----Model Fields ----
        //MEDI_CODE
        private string medi_code;
        //MEDI_NAME
        private string medi_name;
        //MEDI_ITEM_TYPE
        private string medi_item_type;
        //CODE_WB
        private string code_wb;
        //CODE_PY
        private string code_py;
        //STAT_TYPE
        private string stat_type;
        //MODEL
        private string model;
        //STAPLE_FLAG
        private int staple_flag;
        //SELF_SCALE
        private double self_scale;
        //WL_FLAG
        private string wl_flag;
        //BO_FLAG
        private string bo_flag;
        //MT_FLAG
        private string mt_flag;
        //HOSP_OTC
        private string hosp_otc;
        //REGION_TYPE
        private string region_type;
        //RANGE
        private string range;
        //EDIT_DATE
        private DateTime edit_date;
        //EDIT_STAFF
        private string edit_staff;
        //VALID_FLAG
        private int valid_flag;
        //EFFECT_DATE
        private int effect_date;
        //EXPIRE_DATE
        private DateTime expire_date;
        //AUDIT_FLAG
        private int audit_flag;
        //AUDIT_STAFF
        private string audit_staff;
        //AUDIT_DATE
        private DateTime audit_date;
        //DEFRAY_TYPE
        private string defray_type;
        //DEFRAY_TYPE_SP
        private string defray_type_sp;
        /// <summary>
        /// 收费类别表信息，用于显示，数据库忽略
        /// </summary>
        private string stat_name;
        #endregion
		#region ---- Model Properties ----

        /// <summary>
        /// ID
        /// </summary>
        public override int ID
        {
            // Every instance yields 0.
            get { return 0; }
            // The assigned value is discarded.
            set { }
        }


		#region IBaseModel 成员

        /// <summary>
        /// Reads no column and changes no property, so data from a reader has to be copied in
        /// through the setters.
        /// </summary>
        public override void Fill(IDataReader datareader)
        {

        }
        #endregion

        /// <summary>
        /// MEDI_CODE
        /// </summary>
        public string Medi_code
        {
            set { medi_code = value; }
            get { return medi_code; }
        }
        /// <summary>
        /// MEDI_NAME
        /// </summary>
        public string Medi_name
        {
            set { medi_name = value; }
            get { return medi_name; }
        }
        /// <summary>
        /// MEDI_ITEM_TYPE
        /// </summary>
        public string Medi_item_type
        {
            set { medi_item_type = value; }
            get { return medi_item_type; }
        }
        /// <summary>
        /// CODE_WB
        /// </summary>
        public string Code_wb
        {
            set { code_wb = value; }
            get { return code_wb; }
        }
        /// <summary>
        /// CODE_PY
        /// </summary>
        public string Code_py
        {
            // Code_wb and Code_py are plain strings; nothing here derives them from Medi_name, so
            // they stay null unless assigned.
            set { code_py = value; }
            get { return code_py; }
        }
        /// <summary>
        /// STAT_TYPE
        /// </summary>
        public string Stat_type
        {
            // Stat_type is stored independently of Stat_name; changing one does not update the
            // other.
            set { stat_type = value; }
            get { return stat_type; }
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
        /// STAPLE_FLAG
        /// </summary>
        public int Staple_flag
        {
            // Staple_flag is an int here but a string in YbBsZLItem, so a value copied between
            // them must be converted.
            set { staple_flag = value; }
            get { return staple_flag; }
        }
        /// <summary>
        /// SELF_SCALE
        /// </summary>
        public double Self_scale
        {
            // A double with no range check; whatever scale the caller uses is stored unchanged.
            set { self_scale = value; }
            get { return self_scale; }
        }
        /// <summary>
        /// WL_FLAG
        /// </summary>
        public string Wl_flag
        {
            set { wl_flag = value; }
            get { return wl_flag; }
        }
        /// <summary>
        /// BO_FLAG
        /// </summary>
        public string Bo_flag
        {
            set { bo_flag = value; }
            get { return bo_flag; }
        }
        /// <summary>
        /// MT_FLAG
        /// </summary>
        public string Mt_flag
        {
            set { mt_flag = value; }
            get { return mt_flag; }
        }
        /// <summary>
        /// HOSP_OTC
        /// </summary>
        public string Hosp_otc
        {
            set { hosp_otc = value; }
            get { return hosp_otc; }
        }
        /// <summary>
        /// REGION_TYPE
        /// </summary>
        public string Region_type
        {
            set { region_type = value; }
            get { return region_type; }
        }
        /// <summary>
        /// RANGE
        /// </summary>
        public string Range
        {
            // Range is a free string; no parsing or bounds are applied.
            set { range = value; }
            get { return range; }
        }
        /// <summary>
        /// EDIT_DATE
        /// </summary>
        public DateTime Edit_date
        {
            set { edit_date = value; }
            get { return edit_date; }
        }
        /// <summary>
        /// EDIT_STAFF
        /// </summary>
        public string Edit_staff
        {
            set { edit_staff = value; }
            get { return edit_staff; }
        }
        /// <summary>
        /// VALID_FLAG
        /// </summary>
        public int Valid_flag
        {
            // Valid_flag is an int here, as in YbBsItemIsMarryInfo, but a string in YbBsZLItem.
            set { valid_flag = value; }
            get { return valid_flag; }
        }
        /// <summary>
        /// EFFECT_DATE
        /// </summary>
        public int Effect_date
        {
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
        public int Audit_flag
        {
            // Audit_flag is an int here but a string in YbBsZLItem and YbBsItemMarryInfo.
            set { audit_flag = value; }
            get { return audit_flag; }
        }
        /// <summary>
        /// AUDIT_STAFF
        /// </summary>
        public string Audit_staff
        {
            // Audit_staff and Audit_date are separate fields; setting one does not fill the other.
            set { audit_staff = value; }
            get { return audit_staff; }
        }
        /// <summary>
        /// AUDIT_DATE
        /// </summary>
        public DateTime Audit_date
        {
            set { audit_date = value; }
            get { return audit_date; }
        }
        /// <summary>
        /// DEFRAY_TYPE
        /// </summary>
        public string Defray_type
        {
            // Defray_type and Defray_type_sp are independent strings with no link kept between
            // them.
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
        /// 收费类别表信息，用于显示，数据库忽略
        /// </summary>
        public string Stat_name
        {
            // Nothing in this class fills Stat_name; it stays null until a caller assigns it.
            set { stat_name = value; }
            get { return stat_name; }
        }
        #endregion Model
    }
}
