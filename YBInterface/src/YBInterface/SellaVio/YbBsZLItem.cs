/*
 * Carries one row of the treatment item table named in the class summary. Each private field is
 * declared directly above its property, which stores and returns the value without checks. Unlike
 * YbBsYPItem, Staple_flag, Valid_flag and Audit_flag are strings here, and the class adds Unit,
 * Price, Edit_man and Audit_man. The ID and Fill overrides sit at the end: ID always reads 0 and
 * drops writes, and Fill reads nothing, so values come only through the setters.
 */
using System;
using System.Data;
using AlneDor.Model;
using YBInterface.SellaVio;
namespace YBInterface.SellaVio 
{
    /// <summary>
    /// Model:医保诊疗项目对照(YB_BS_ZL_ITEM)
    /// </summary>
    public class YbBsZLItem : BaseModel
    {

        #region ---- Model Properties ----
        /// <summary>
        /// DEFRAY_TYPE_SP
        /// </summary>
        private string defray_type_sp;
        public string Defray_type_sp
        {
            set { defray_type_sp = value; }
            get { return defray_type_sp; }
        }
        /// <summary>
        /// ITEM_CODE
        /// </summary>
        private string item_code;
        public string Item_code
        {
            set { item_code = value; }
            get { return item_code; }
        }
        /// <summary>
        /// ITEM_NAME
        /// </summary>
        private string item_name;
        public string Item_name
        {
            set { item_name = value; }
            get { return item_name; }
        }
        /// <summary>
        /// MEDI_ITEM_TYPE
        /// </summary>
        private string medi_item_type;
        public string Medi_item_type
        {
            set { medi_item_type = value; }
            get { return medi_item_type; }
        }
        /// <summary>
        /// STAT_TYPE
        /// </summary>
        private string stat_type;
        public string Stat_type
        {
            set { stat_type = value; }
            get { return stat_type; }
        }
        /// <summary>
        /// CODE_WB
        /// </summary>
        private string code_wb;
        public string Code_wb
        {
            set { code_wb = value; }
            get { return code_wb; }
        }
        /// <summary>
        /// CODE_PY
        /// </summary>
        private string code_py;
        public string Code_py
        {
            // Code_wb and Code_py are not derived from Item_name; they stay null unless assigned.
            set { code_py = value; }
            get { return code_py; }
        }
        /// <summary>
        /// UNIT
        /// </summary>
        private string unit;
        public string Unit
        {
            // Unit is a free string, and Price is not scaled or converted by it anywhere in this
            // class.
            set { unit = value; }
            get { return unit; }
        }
        /// <summary>
        /// STAPLE_FLAG
        /// </summary>
        private string staple_flag;
        public string Staple_flag
        {
            // A string flag, so a caller comparing it with the int Staple_flag of YbBsYPItem must
            // convert one side first.
            set { staple_flag = value; }
            get { return staple_flag; }
        }
        /// <summary>
        /// SELF_SCALE
        /// </summary>
        private double self_scale;
        public double Self_scale
        {
            // A double stored without any range check.
            set { self_scale = value; }
            get { return self_scale; }
        }
        /// <summary>
        /// MT_FLAG
        /// </summary>
        private string mt_flag;
        public string Mt_flag
        {
            set { mt_flag = value; }
            get { return mt_flag; }
        }
        /// <summary>
        /// WL_FLAG
        /// </summary>
        private string wl_flag;
        public string Wl_flag
        {
            set { wl_flag = value; }
            get { return wl_flag; }
        }
        /// <summary>
        /// BO_FLAG
        /// </summary>
        private string bo_flag;
        public string Bo_flag
        {
            set { bo_flag = value; }
            get { return bo_flag; }
        }
        /// <summary>
        /// EDIT_DATE
        /// </summary>
        private DateTime edit_date;
        public DateTime Edit_date
        {
            set { edit_date = value; }
            get { return edit_date; }
        }
        /// <summary>
        /// EDIT_STAFF
        /// </summary>
        private string edit_staff;
        public string Edit_staff
        {
            // Edit_staff and Edit_man are separate fields; setting one leaves the other null.
            set { edit_staff = value; }
            get { return edit_staff; }
        }
        /// <summary>
        /// EDIT_MAN
        /// </summary>
        private string edit_man;
        public string Edit_man
        {
            set { edit_man = value; }
            get { return edit_man; }
        }
        /// <summary>
        /// VALID_FLAG
        /// </summary>
        private string valid_flag;
        public string Valid_flag
        {
            // Valid_flag is a string here but an int in YbBsItemIsMarryInfo and YbBsYPItem.
            set { valid_flag = value; }
            get { return valid_flag; }
        }
        /// <summary>
        /// EFFECT_DATE
        /// </summary>
        private DateTime effect_date;
        public DateTime Effect_date
        {
            set { effect_date = value; }
            get { return effect_date; }
        }
        /// <summary>
        /// EXPIRE_DATE
        /// </summary>
        private DateTime expire_date;
        public DateTime Expire_date
        {
            // Effect_date and Expire_date are never checked against each other; unset, both read
            // DateTime.MinValue.
            set { expire_date = value; }
            get { return expire_date; }
        }
        /// <summary>
        /// AUDIT_FLAG
        /// </summary>
        private string audit_flag;
        public string Audit_flag
        {
            set { audit_flag = value; }
            get { return audit_flag; }
        }
        /// <summary>
        /// AUDIT_DATE
        /// </summary>
        private DateTime audit_date;
        public DateTime Audit_date
        {
            set { audit_date = value; }
            get { return audit_date; }
        }
        /// <summary>
        /// AUDIT_STAFF
        /// </summary>
        private string audit_staff;
        public string Audit_staff
        {
            // Audit_staff and Audit_man are separate fields, as are Audit_flag and Audit_date;
            // none is filled from another.
            set { audit_staff = value; }
            get { return audit_staff; }
        }
        /// <summary>
        /// AUDIT_MAN
        /// </summary>
        private string audit_man;
        public string Audit_man
        {
            set { audit_man = value; }
            get { return audit_man; }
        }
        /// <summary>
        /// DEFRAY_TYPE
        /// </summary>
        private string defray_type;
        public string Defray_type
        {
            set { defray_type = value; }
            get { return defray_type; }
        }
        /// <summary>
        /// PRICE
        /// </summary>
        private double price;
        public double Price
        {
            // Price is a double, so values such as 0.1 + 0.2 are binary fractions and no rounding
            // is applied here.
            set { price = value; }
            get { return price; }
        }
        /// <summary>
        /// 收费类别表信息，用于显示，数据库忽略
        /// </summary>
        private string stat_name;
        public string Stat_name
        {
            // Nothing in this class fills Stat_name; it stays null until a caller assigns it.
            set { stat_name = value; }
            get { return stat_name; }
        }
        #endregion Model

        #region ----Model Fields ----
    
        #endregion
        #region IBaseModel 成员
        public override int ID
        {
            // Every instance reports 0.
            get { return 0; }
            // The assigned value is dropped.
            set { }
        }
        /// <summary>
        /// Reads no column from the reader and leaves every property unchanged.
        /// </summary>
        public override void Fill(IDataReader datareader)
        {

        }
        #endregion
    }
}
