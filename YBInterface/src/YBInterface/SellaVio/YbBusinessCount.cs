/*
 * Holds a set of yearly counts and amounts in seventeen private fields, each behind a property
 * that stores and returns it as is. The first five are ints and the other twelve doubles. No
 * member adds them up, so Fee_year is whatever the caller assigns and is not checked against the
 * parts.
 */
namespace YBInterface.SellaVio
{
    /// <summary>
    /// 统计业务申请实体
    /// </summary>
    public class YbBusinessCount
    {
        #region 实体
        /// <summary>
        /// 业务申请
        /// </summary>
        private int biz_year;
        /// <summary>
        /// 药品费用
        /// </summary>
        private int drug_year;
        /// <summary>
        /// 诊疗项目费
        /// </summary>
        private int diag_year;
        /// <summary>
        /// 住院服务费
        /// </summary>
        private int inhosp_year;
        /// <summary>
        /// 特殊项目费
        /// </summary>
        private int special_year;
        /// <summary>
        /// 费用合计
        /// </summary>
        private double fee_year;
        /// <summary>
        /// 医保基金
        /// </summary>
        private double fund_year;
        /// <summary>
        /// 个人账户
        /// </summary>
        private double acct_year;
        /// <summary>
        /// 大额资助
        /// </summary>
        private double additional_year;
        /// <summary>
        /// 公务员补助
        /// </summary>
        private double retire_year;
        /// <summary>
        /// 公务员人员
        /// </summary>
        private double official_year;
        /// <summary>
        /// 诊疗项目
        /// </summary>
        private double diag_item_year;
        /// <summary>
        /// 月门诊
        /// </summary>
        private double month_diag_year;
        /// <summary>
        /// 月封顶
        /// </summary>
        private double month_lx;
        /// <summary>
        /// 门特补充保险
        /// </summary>
        private double corp_add_year;
        /// <summary>
        /// 起付线
        /// </summary>
        private double qfx_year;
        /// <summary>
        /// 救助金
        /// </summary>
        private double declare_year;
        #endregion

        #region 属性
        public int Biz_year
        {
            // An int, so a double must be cast before assigning, and the cast truncates toward
            // zero: 2.9 becomes 2.
            get { return biz_year; }
            set { biz_year = value; }
        }

        public int Drug_year
        {
            // Drug_year, Diag_year, Inhosp_year and Special_year are ints as well, so the same
            // truncation applies to them.
            get { return drug_year; }
            set { drug_year = value; }
        }

        public int Diag_year
        {
            get { return diag_year; }
            set { diag_year = value; }
        }

        public int Inhosp_year
        {
            get { return inhosp_year; }
            set { inhosp_year = value; }
        }

        public int Special_year
        {
            get { return special_year; }
            set { special_year = value; }
        }

        public double Fee_year
        {
            // Fee_year is stored on its own; setting Fund_year to 300.0 and Acct_year to 200.0
            // still leaves Fee_year at 0.0 until it is set.
            get { return fee_year; }
            set { fee_year = value; }
        }

        public double Fund_year
        {
            // The double amounts are binary fractions, so a sum such as 0.1 + 0.2 is not exactly
            // 0.3; no rounding is done here.
            get { return fund_year; }
            set { fund_year = value; }
        }

        public double Acct_year
        {
            get { return acct_year; }
            set { acct_year = value; }
        }

        public double Additional_year
        {
            get { return additional_year; }
            set { additional_year = value; }
        }

        public double Retire_year
        {
            get { return retire_year; }
            set { retire_year = value; }
        }

        public double Official_year
        {
            get { return official_year; }
            set { official_year = value; }
        }

        public double Diag_item_year
        {
            get { return diag_item_year; }
            set { diag_item_year = value; }
        }

        public double Month_diag_year
        {
            get { return month_diag_year; }
            set { month_diag_year = value; }
        }

        public double Month_lx
        {
            get { return month_lx; }
            set { month_lx = value; }
        }

        public double Corp_add_year
        {
            get { return corp_add_year; }
            set { corp_add_year = value; }
        }

        public double Qfx_year
        {
            get { return qfx_year; }
            set { qfx_year = value; }
        }

        public double Declare_year
        {
            // Like the other doubles, Declare_year defaults to 0.0 and accepts negative values
            // without a check.
            get { return declare_year; }
            set { declare_year = value; }
        }
        #endregion
    }
}
