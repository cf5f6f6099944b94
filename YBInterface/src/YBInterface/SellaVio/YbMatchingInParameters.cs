/*
 * Holds the parameters identifying one hospital item (region, facility and item codes, match type,
 * query date and treatment type) together with the item's price, chargeable quantity and amount.
 * It derives from BaseModel in AlneDor.Model, so instances also carry whatever that base type
 * defines. The members shown here are plain get/set over private fields with no validation, so
 * unset strings are null and the three doubles are 0.
 */
using AlneDor.Model;

namespace YBInterface.SellaVio
{
    /// <summary>
    /// 项目对照
    /// </summary>
    public class YbMatchingInParameters : BaseModel
    {
        /// <summary>
        ///统筹区划
        /// </summary>
        private string center_id;

        public string Center_id
        {
            get { return center_id; }
            set { center_id = value; }
        }
        /// <summary>
        /// 医疗机构编码
        /// </summary>
        private string hospital_id;

        public string Hospital_id
        {
            get { return hospital_id; }
            set { hospital_id = value; }
        }

        /// <summary>
        /// 医院项目代码
        /// </summary>
        private string hosp_code;

        public string Hosp_code
        {
            get { return hosp_code; }
            set { hosp_code = value; }
        }


        /// <summary>
        /// 对照类型
        /// </summary>
        private string match_type;

        public string Match_type
        {
            get { return match_type; }
            set { match_type = value; }
        }
        /// <summary>
        /// 查询日期
        /// </summary>
        private string query_date;

        /// <summary>
        /// Query_date is a string, not a DateTime, so its format is set entirely by the caller.
        /// </summary>
        public string Query_date
        {
            get { return query_date; }
            set { query_date = value; }
        }

        /// <summary>
        /// 医院项目价格
        /// </summary>
        private double hospital_price;

        /// <summary>
        /// Hospital_price, Hospital_dosage and Hospital_money are stored separately, and nothing
        /// here derives the amount: with price 3 and dosage 2, Hospital_money stays at its assigned
        /// value or 0 rather than becoming 6.
        /// </summary>
        public double Hospital_price
        {
            get { return hospital_price; }
            set { hospital_price = value; }
        }
        /// <summary>
        /// 医院项目可收费数量
        /// </summary>
        private double hospital_dosage;

        public double Hospital_dosage
        {
            get { return hospital_dosage; }
            set { hospital_dosage = value; }
        }
        /// <summary>
        /// 医院项目可收费金额
        /// </summary>
        private double hospital_money;

        public double Hospital_money
        {
            get { return hospital_money; }
            set { hospital_money = value; }
        }
        /// <summary>
        /// 就诊类型
        /// </summary>
        private string treatment_type;

        /// <summary>
        /// Treatment_type is a string here, as on the admission, discharge, settlement and invoice
        /// header classes, so its value passes between them without conversion.
        /// </summary>
        public string Treatment_type
        {
            get { return treatment_type; }
            set { treatment_type = value; }
        }
      


    }
}
