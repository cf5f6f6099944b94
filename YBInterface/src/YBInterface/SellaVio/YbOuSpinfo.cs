/*
 * Holds fourteen string values for one row plus an integer ID, with every backing field public and
 * also wrapped by a property over the same storage. Biz_type and Biz_name, Apply_content and
 * Apply_content_name, Treatment_type and Treatment_name are separate fields, so changing one
 * leaves its partner as it was. Setters store text unchanged and Fill reads nothing, so the caller
 * assigns each value.
 */
using System;
using System.Data;
using AlneDor.Model;

namespace YBInterface.SellaVio
{
    ///<summary>
    ///表YB_OU_SPINFO的数据实体
    ///</summary>
    [Serializable]
	public class YbOuSpinfo : BaseModel
    {
        #region Method

        #region IModel 成员
        public override void Fill(IDataReader dr)
        {

        }
        #endregion

        #endregion

        #region Proprety
        public string serial_apply;
        public string Serial_apply
        {
            get { return serial_apply; }
            set { serial_apply = value; }
        }
        public string biz_type;
        public string Biz_type
        {
            get { return biz_type; }
            set { biz_type = value; }
        }
        public string biz_name;
        public string Biz_name
        {
            get { return biz_name; }
            set { biz_name = value; }
        }
        public string apply_content;
        public string Apply_content
        {
            get { return apply_content; }
            set { apply_content = value; }
        }
        public string apply_content_name;
        public string Apply_content_name
        {
            get { return apply_content_name; }
            set { apply_content_name = value; }
        }
        public string treatment_type;
        public string Treatment_type
        {
            get { return treatment_type; }
            set { treatment_type = value; }
        }
        /// <summary>
        /// The backing field carries a leading underscore unlike its neighbours, so code that
        /// reaches fields directly must use _treatment_name, while the property follows the same
        /// pattern as the rest.
        /// </summary>
        public string _treatment_name;
        public string Treatment_name
        {
            get { return _treatment_name; }
            set { _treatment_name = value; }
        }
        public string admit_effect;
        public string Admit_effect
        {
            get { return admit_effect; }
            set { admit_effect = value; }
        }
        /// <summary>
        /// Admit_date is text, so its layout is whatever the caller supplies; comparing two values
        /// as strings follows date order only when both use the same fixed-width layout such as
        /// yyyyMMdd.
        /// </summary>
        public string admit_date;
        public string Admit_date
        {
            get { return admit_date; }
            set { admit_date = value; }
        }
        public string icd;
        public string Icd
        {
            get { return icd; }
            set { icd = value; }
        }
        public string disease;
        public string Disease
        {
            get { return disease; }
            set { disease = value; }
        }
        public string injury_borth_sn;
        public string Injury_borth_sn
        {
            get { return injury_borth_sn; }
            set { injury_borth_sn = value; }
        }
        public string audit_limit;
        public string Audit_limit
        {
            get { return audit_limit; }
            set { audit_limit = value; }
        }
        public string special_in_seg;
        public string Special_in_seg
        {
            get { return special_in_seg; }
            set { special_in_seg = value; }
        }
        /// <summary>
        /// The ID field is public, so it can be changed directly as well as through the override.
        /// </summary>
        public int _iD;
        public override int ID
        {
            get {
                return _iD; }
            set { _iD = value; }
        }

        #endregion
    }
}
