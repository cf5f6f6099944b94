/*
 * Holds one person's record as settable properties on a BaseModel subclass, for other code to fill
 * and read. Each property passes straight through to its backing field with no checks or
 * conversion. Whatever a caller assigns, including null, is exactly what later readers get.
 */
using AlneDor.Model;
using AlneDor.Model.Custom;
using System.Data;
using AlneDor.Config;
using AlneDor.Client.Base;

namespace YBInterface.SellaVio
{
    public class OuPatInfo : BaseModel
    {
        /// <summary>
        /// Backing fields start at their defaults: each string is null, and Last_balance and _id
        /// are 0. So a record nobody has set reads as nulls and zeros rather than empty text.
        /// </summary>
        private string _indi_id; private string _Name; private string _Sex; private string _center_id; private string _center_name; private string _Idcard; private string _Pers_type; private string _Pers_name; private string _indi_join_sta; private string _indi_sta_name; private string _insr_code; private string _Official_code; private string _Official_name; private string _hire_type; private string _hire_nam; private string _Telephone; private string _Birthday; private string _post_code; private string _corp_id; private string _Corp_name; private string _freeze_sta; private double _Last_balance; private int _id;
        public string indi_id { get { return _indi_id; } set { _indi_id = value; } }
        public string Name { get { return _Name; } set { _Name = value; } }
        public string Sex { get { return _Sex; } set { _Sex = value; } }
        public string center_id { get { return _center_id; } set { _center_id = value; } }
        public string center_name { get { return _center_name; } set { _center_name = value; } }
        public string Idcard { get { return _Idcard; } set { _Idcard = value; } }
        public string Pers_type { get { return _Pers_type; } set { _Pers_type = value; } }
        public string Pers_name { get { return _Pers_name; } set { _Pers_name = value; } }
        public string indi_join_sta { get { return _indi_join_sta; } set { _indi_join_sta = value; } }
        public string indi_sta_name { get { return _indi_sta_name; } set { _indi_sta_name = value; } }
        public string insr_code { get { return _insr_code; } set { _insr_code = value; } }
        public string Official_code { get { return _Official_code; } set { _Official_code = value; } }
        public string Official_name { get { return _Official_name; } set { _Official_name = value; } }
        public string hire_type { get { return _hire_type; } set { _hire_type = value; } }
        public string hire_nam { get { return _hire_nam; } set { _hire_nam = value; } }
        public string Telephone { get { return _Telephone; } set { _Telephone = value; } }
        /// <summary>
        /// Birthday is kept as a string, so no date format is checked here, and sorting or
        /// comparing it is done by text, not by date.
        /// </summary>
        public string Birthday { get { return _Birthday; } set { _Birthday = value; } }
        public string post_code { get { return _post_code; } set { _post_code = value; } }
        public string corp_id { get { return _corp_id; } set { _corp_id = value; } }
        public string Corp_name { get { return _Corp_name; } set { _Corp_name = value; } }
        public string freeze_sta { get { return _freeze_sta; } set { _freeze_sta = value; } }
        /// <summary>
        /// Last_balance is a double, so amounts are binary floating point and some decimal
        /// fractions are not held exactly. For example, 0.1 + 0.2 stored here is not exactly 0.3.
        /// </summary>
        public double Last_balance { get { return _Last_balance; } set { _Last_balance = value; } }
        /// <summary>
        /// ID implements the BaseModel override with its own field, separate from indi_id, so
        /// setting one never changes the other.
        /// </summary>
        public override int ID { get { return _id; } set { _id = value; } }

        public override void Fill(IDataReader dr) {
        }
    }
}
