using AlneDor.Model;
namespace YBInterface.SellaVio
{
    /// <summary>
    /// 账户信息实体
    /// </summary>
    public class YbFrozenFundsInfo : BaseModel
    {
        #region 实体
        /// <summary>
        /// 费用基金计算id(系统自定义编码)
        /// </summary>
        private string fund_id;
        /// <summary>
        /// 费用基金名称
        /// </summary>
        private string fund_name;
        /// <summary>
        /// 个人冻结状态
        /// </summary>
        private string indi_freeze_status;
        /// <summary>
        /// 本次费用实付金额
        /// </summary>
        private double real_pay;
        #endregion

        #region 属性
        /// <summary>
        /// 费用基金计算id(系统自定义编码)
        /// </summary>
        public string Fund_id
        {
            // Unlike YbFreezeinfo, this class also carries Real_pay and has no ID or Fill override
            // of its own.
            get { return fund_id; }
            set { fund_id = value; }
        }
        /// <summary>
        /// 费用基金名称
        /// </summary>
        public string Fund_name
        {
            get { return fund_name; }
            set { fund_name = value; }
        }
        /// <summary>
        /// 个人冻结状态
        /// </summary>
        public string Indi_freeze_status
        {
            get { return indi_freeze_status; }
            set { indi_freeze_status = value; }
        }
        /// <summary>
        /// 本次费用实付金额
        /// </summary>
        public double Real_pay
        {
            get { return real_pay; }
            set { real_pay = value; }
        }
        #endregion
    }
}
