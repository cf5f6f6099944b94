/*
 * Carries one record of string values through plain get/set properties, each backed by its own
 * private field, with no checks, conversions or links between them. It derives from BaseModel, but
 * its ID and Fill overrides hold no data. Values therefore reach an instance only through the
 * property setters and leave only through the getters.
 */
using System.Data;

using AlneDor.Model;

namespace YBInterface.SellaVio
{
    /// <summary>
    /// Each string field stays null until its setter runs, because nothing assigns defaults, so
    /// reading a property before assignment returns null rather than an empty string.
    /// </summary>
    public class Spinfo : BaseModel
    {
        private string _serial_apply;

        public string serial_apply
        {
            get { return _serial_apply; }
            set { _serial_apply = value; }
        }
        private string _biz_type;

        public string biz_type
        {
            get { return _biz_type; }
            set { _biz_type = value; }
        }
        private string _biz_name;

        public string biz_name
        {
            get { return _biz_name; }
            set { _biz_name = value; }
        }
        private string _apply_content;

        public string apply_content
        {
            get { return _apply_content; }
            set { _apply_content = value; }
        }
        private string _apply_content_name;

        public string apply_content_name
        {
            get { return _apply_content_name; }
            set { _apply_content_name = value; }
        }
        private string _treatment_type;

        public string treatment_type
        {
            get { return _treatment_type; }
            set { _treatment_type = value; }
        }
        private string _treatment_name;

        public string treatment_name
        {
            get { return _treatment_name; }
            set { _treatment_name = value; }
        }
        private string _admit_effect;

        public string admit_effect
        {
            get { return _admit_effect; }
            set { _admit_effect = value; }
        }
        /// <summary>
        /// _admit_date is held as text, not as a DateTime. The setter accepts any string, so its
        /// format is whatever the caller assigned, and nothing here parses it.
        /// </summary>
        private string _admit_date;

        public string admit_date
        {
            get { return _admit_date; }
            set { _admit_date = value; }
        }
        private string _icd;

        public string icd
        {
            get { return _icd; }
            set { _icd = value; }
        }
        private string _disease;

        public string disease
        {
            get { return _disease; }
            set { _disease = value; }
        }
        private string _injury_borth_sn;

        public string injury_borth_sn
        {
            get { return _injury_borth_sn; }
            set { _injury_borth_sn = value; }
        }
	
        /// <summary>
        /// _audit_limit is also a string, so no numeric range is enforced: "abc" is stored as
        /// readily as "100".
        /// </summary>
        private string _audit_limit;

        public string audit_limit
        {
            get { return _audit_limit; }
            set { _audit_limit = value; }
        }

        private string _special_in_seg;

        public string special_in_seg
        {
            get { return _special_in_seg; }
            set { _special_in_seg = value; }
        }
        private string _item_code_16;

        public string item_code_16
        {
            get { return _item_code_16; }
            set { _item_code_16 = value; }
        }
        private string _item_name_16;

        public string item_name_16
        {
            get { return _item_name_16; }
            set { _item_name_16 = value; }
        }

        #region BaseModel member

        /// <summary>
        /// ID ignores assignments and always reports 0. After ID = 7, reading ID still yields 0, so
        /// every Spinfo instance has the same ID.
        /// </summary>
        public override int ID
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        /// <summary>
        /// Fill reads nothing from the reader and leaves every field as it was, so values have to
        /// be set through the properties directly.
        /// </summary>
        public override void Fill(IDataReader dr)
        {
        }

        #endregion
    }
}
