/*
 * Holds yearly and monthly running totals as a flat BaseModel subclass. Every property is a direct
 * get/set over a private string field. Although each summary marks its value as Number, the values
 * are stored as text, so callers parse them before any arithmetic. Nothing relates the totals to
 * each other, such as requiring the parts to sum to Biz_year.
 */
using AlneDor.Model;

namespace YBInterface.SellaVio
{
    /// <summary>
    /// TM_YB_TOTALBIZINFO 大理州医保入参总额表
    /// </summary>
    public class YbTotalBizinfo:BaseModel
    {
        /// <summary>
        /// Every field below is a string, so an unset total reads as null rather than zero.
        /// </summary>
        private string biz_year;
        private string drug_year;
        private string diag_year;
        private string inhosp_year;
        private string special_year;
        private string fee_year;
        private string fund_year;
        private string acct_year;
        private string additional_year;
        private string retire_year;
        private string official_year;
        private string diag_item_year;
        private string month_diag_year;
        private string month_lx;
        private string corp_add_year;
        private string qfx_year;
        private string declare_year;
        /// <summary>
        /// biz_year(Number) 业务总额
        /// </summary>
        public string Biz_year
        {
            // Returns the stored text without conversion. For example, "1200.50" stays "1200.50"
            // and does not become a number.
            get { return biz_year; }
            set { biz_year = value; }
        }
        /// <summary>
        /// drug_year(Number) 药品费总额
        /// </summary>
        public string Drug_year
        {
            get { return drug_year; }
            set { drug_year = value; }
        }
        /// <summary>
        /// diag_year(Number)  门诊费总额
        /// </summary>
        public string Diag_year
        {
            get { return diag_year; }
            set { diag_year = value; }
        }
        /// <summary>
        /// inhosp_year(Number)  住院费总额
        /// </summary>
        public string Inhosp_year
        {
            get { return inhosp_year; }
            set { inhosp_year = value; }
        }
        /// <summary>
        /// special_year(Number)  特殊疾病总额
        /// </summary>
        public string Special_year
        {
            get { return special_year; }
            set { special_year = value; }
        }
        /// <summary>
        /// fee_year(Number)  起付线总额
        /// </summary>
        public string Fee_year
        {
            // Kept in a separate field from Qfx_year even though both summaries mention the
            // threshold. Setting one does not update the other.
            get { return fee_year; }
            set { fee_year = value; }
        }
        /// <summary>
        /// fund_year(Number)  基金支付总额
        /// </summary>
        public string Fund_year
        {
            get { return fund_year; }
            set { fund_year = value; }
        }
        /// <summary>
        /// acct_year(Number    账户支付总计
        /// </summary>
        public string Acct_year
        {
            get { return acct_year; }
            set { acct_year = value; }
        }
        /// <summary>
        /// additional_year(Number  补充支付总额
        /// </summary>
        public string Additional_year
        {
            get { return additional_year; }
            set { additional_year = value; }
        }
        /// <summary>
        /// retire_year(Number  企业离退休人员补充保险本年累计
        /// </summary>
        public string Retire_year
        {
            get { return retire_year; }
            set { retire_year = value; }
        }
        /// <summary>
        /// official_year(Number    公务员补助总额
        /// </summary>
        public string Official_year
        {
            get { return official_year; }
            set { official_year = value; }
        }
        /// <summary>
        /// diag_item_year(Number  诊疗项目费总额
        /// </summary>
        public string Diag_item_year
        {
            get { return diag_item_year; }
            set { diag_item_year = value; }
        }
        /// <summary>
        /// month_diag_year(Number  门诊统筹开支总额月
        /// </summary>
        public string Month_diag_year
        {
            get { return month_diag_year; }
            set { month_diag_year = value; }
        }
        /// <summary>
        /// month_lx(Number  门诊统筹开支年限
        /// </summary>
        public string Month_lx
        {
            // Unlike the other members, this one is not labelled as a total, yet it uses the same
            // string storage with no range check.
            get { return month_lx; }
            set { month_lx = value; }
        }
        /// <summary>
        /// corp_add_year(Number  企业补充保险本年累计
        /// </summary>
        public string Corp_add_year
        {
            get { return corp_add_year; }
            set { corp_add_year = value; }
        }
        /// <summary>
        /// qfx_year(Number  基金起付线
        /// </summary>
        public string Qfx_year
        {
            get { return qfx_year; }
            set { qfx_year = value; }
        }
        /// <summary>
        /// declare_year(Number  申报费总额
        /// </summary>
        public string Declare_year
        {
            // No sum is derived here. Declare_year holds whatever value the caller assigned.
            get { return declare_year; }
            set { declare_year = value; }
        }
    }
}
