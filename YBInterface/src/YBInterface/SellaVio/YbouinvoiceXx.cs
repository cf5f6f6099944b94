/*
 * Carries twenty-three string values for one row, including item codes and names, model, factory
 * and standard, unit, price, dosage and money, usage and serial references, input and doctor
 * details, two dates and a fee batch, in a [Serializable] BaseModel subclass. Every value is text
 * and each setter stores it unchanged, so no price, quantity or date is checked or converted here.
 * It declares no Fill or ID member of its own, unlike the other BaseModel subclasses in this
 * namespace.
 */
using System;
using System.Data.SqlClient;
using AlneDor.Model;

namespace YBInterface.SellaVio
{
    ///<summary>
    ///表YB_OU_INVOICEDTL_XX的数据实体
    ///</summary>
    [Serializable]
	public class YbouinvoiceXx : BaseModel
    {

        #region Proprety
        /// <summary>
        /// Fields are protected, so a subclass can set them directly while other code must go
        /// through the properties.
        /// </summary>
        protected string  _medi_item_type;
        public string  Medi_item_type
        {
            get { return _medi_item_type; }
            set { _medi_item_type = value; }
        }
        protected string  _stat_type;
        public string  Stat_type
        {
            get { return _stat_type; }
            set { _stat_type = value; }
        }
        /// <summary>
        /// His_item_code and Item_code are separate fields; changing one does not change the other,
        /// so a caller that pairs them must set both.
        /// </summary>
        protected string  _his_item_code;
        public string  His_item_code
        {
            get { return _his_item_code; }
            set { _his_item_code = value; }
        }
        protected string  _item_code;
        public string  Item_code
        {
            get { return _item_code; }
            set { _item_code = value; }
        }
        protected string  _his_item_name;
        public string  His_item_name
        {
            get { return _his_item_name; }
            set { _his_item_name = value; }
        }
        /// <summary>
        /// Inside this class the simple name Model binds to this string property rather than to the
        /// imported AlneDor.Model namespace, so code added here must qualify that namespace to
        /// reach its types.
        /// </summary>
        protected string  _model;
        public string  Model
        {
            get { return _model; }
            set { _model = value; }
        }
        protected string  _factory;
        public string  Factory
        {
            get { return _factory; }
            set { _factory = value; }
        }
        protected string  _standard;
        public string  Standard
        {
            get { return _standard; }
            set { _standard = value; }
        }
        /// <summary>
        /// Fee_date and Input_date are text; an unset value reads null, and comparing two values as
        /// strings follows date order only when both use the same fixed-width layout.
        /// </summary>
        protected string _fee_date;
        public string Fee_date
        {
            get { return _fee_date; }
            set { _fee_date = value; }
        }
        protected string  _unit;
        public string  Unit
        {
            get { return _unit; }
            set { _unit = value; }
        }
        /// <summary>
        /// Price, Dosage and Money are independent strings; nothing checks that Money equals Price
        /// times Dosage, so with Price "2.5" and Dosage "4", Money keeps whatever was set rather
        /// than "10".
        /// </summary>
        protected string  _price;
        public string  Price
        {
            get { return _price; }
            set { _price = value; }
        }
        protected string  _dosage;
        public string  Dosage
        {
            get { return _dosage; }
            set { _dosage = value; }
        }
        protected string  _money;
        public string  Money
        {
            get { return _money; }
            set { _money = value; }
        }
        protected string  _usage_flag;
        public string  Usage_flag
        {
            get { return _usage_flag; }
            set { _usage_flag = value; }
        }
        protected string  _opp_serial_fee;
        public string  Opp_serial_fee
        {
            get { return _opp_serial_fee; }
            set { _opp_serial_fee = value; }
        }
        protected string  _hos_serial;
        public string  Hos_serial
        {
            get { return _hos_serial; }
            set { _hos_serial = value; }
        }
        /// <summary>
        /// Input_staff and Input_man are separate strings with no link between them, so each must
        /// be assigned on its own.
        /// </summary>
        protected string  _input_staff;
        public string  Input_staff
        {
            get { return _input_staff; }
            set { _input_staff = value; }
        }
        protected string  _input_man;
        public string  Input_man
        {
            get { return _input_man; }
            set { _input_man = value; }
        }
        protected string _input_date;
        public string Input_date
        {
            get { return _input_date; }
            set { _input_date = value; }
        }
        protected string  _recipe_no;
        public string  Recipe_no
        {
            get { return _recipe_no; }
            set { _recipe_no = value; }
        }
        protected string  _doctor_no;
        public string  Doctor_no
        {
            get { return _doctor_no; }
            set { _doctor_no = value; }
        }
        protected string  _doctor_name;
        public string  Doctor_name
        {
            get { return _doctor_name; }
            set { _doctor_name = value; }
        }
        /// <summary>
        /// Fee_batch uses the same name and string type as on YbOuBizinfo, YbOuDetailpay and
        /// YbPayInfo, so a value copies across between them without conversion.
        /// </summary>
        protected string  _fee_batch;
        public string  Fee_batch
        {
            get { return _fee_batch; }
            set { _fee_batch = value; }
        }
        #endregion
    }
}
