using AlneDor.Model;

namespace YBInterface.SellaVio
{
    /// <summary>
    /// 联network返回参数
    /// </summary>
    public class YBSeg : BaseModel
    {
        /// <summary>
        /// 险种类别
        /// </summary>
        private string policy_type;
        /// <summary>
        /// 总金额
        /// </summary>
        private string total_pay;
        /// <summary>
        /// 现金支付
        /// </summary>
        private string cash_pay;
        /// <summary>
        /// 账户支付
        /// </summary>
        private string acct_pay;
        /// <summary>
        /// 基金支付
        /// </summary>
        private string base_pay;
        /// <summary>
        /// 大关救助
        /// </summary>
        private string additional_pay;
        /// <summary>
        /// 公务员补助
        /// </summary>
        private string official_pay;
        /// <summary>
        /// 医院减免
        /// </summary>
        private string hosp_pay;
        /// <summary>
        /// 企业帮扶支付
        /// </summary>
        private string corp_pay;

        /// <summary>
        /// 险种类别
        /// </summary>
        public string Policy_type
        {
            // Every split amount in this class is a string, so totals must be parsed first;
            // nothing here checks that the parts add up to Total_pay.
            get { return policy_type; }
            set { policy_type = value; }
        }
        /// <summary>
        /// 总金额
        /// </summary>
        public string Total_pay
        {
            // Total for the settlement; the cash, account, fund and other pay fields below are the
            // parts of it by source.
            get { return total_pay; }
            set { total_pay = value; }
        }
        /// <summary>
        /// 现金支付
        /// </summary>
        public string Cash_pay
        {
            get { return cash_pay; }
            set { cash_pay = value; }
        }
        /// <summary>
        /// 账户支付
        /// </summary>
        public string Acct_pay
        {
            get { return acct_pay; }
            set { acct_pay = value; }
        }
        /// <summary>
        /// 基金支付
        /// </summary>
        public string Base_pay
        {
            get { return base_pay; }
            set { base_pay = value; }
        }
        /// <summary>
        /// 大关救助
        /// </summary>
        public string Additional_pay
        {
            get { return additional_pay; }
            set { additional_pay = value; }
        }
        /// <summary>
        /// 公务员补助
        /// </summary>
        public string Official_pay
        {
            get { return official_pay; }
            set { official_pay = value; }
        }
        /// <summary>
        /// 医院减免
        /// </summary>
        public string Hosp_pay
        {
            get { return hosp_pay; }
            set { hosp_pay = value; }
        }
        /// <summary>
        /// 企业帮扶支付
        /// </summary>
        public string Corp_pay
        {
            get { return corp_pay; }
            set { corp_pay = value; }
        }
    }
}
