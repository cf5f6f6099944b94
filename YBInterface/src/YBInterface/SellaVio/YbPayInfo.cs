/*
 * Gathers six values, Serial_no, Fee_batch, Insur_no, Fund_name, Fund_id and a double Real_pay, in
 * a plain class that is neither a BaseModel nor marked [Serializable]. Its fields are private, so
 * the properties are the only way to read or set them.
 */
namespace YBInterface.SellaVio
{
    public class YbPayInfo
    {
        private string serial_no;
        /// <summary>
        /// 绩效流水号
        /// </summary>
        public string Serial_no
        {
            get { return serial_no; }
            set { serial_no = value; }
        }
        private string fee_batch;
        /// <summary>
        /// 费用批次
        /// </summary>
        public string Fee_batch
        {
            get { return fee_batch; }
            set { fee_batch = value; }
        }
        private string insur_no;
        /// <summary>
        /// 医疗证号
        /// </summary>
        public string Insur_no
        {
            get { return insur_no; }
            set { insur_no = value; }
        }
        private string fund_name;
        /// <summary>
        /// 基金名称
        /// </summary>
        public string Fund_name
        {
            get { return fund_name; }
            set { fund_name = value; }
        }
        /// <summary>
        /// As a double, Real_pay reads 0 when never set, which looks the same as a real zero
        /// amount, while the string fields read null when unset.
        /// </summary>
        private double real_pay;
        /// <summary>
        /// 实际支付金额
        /// </summary>
        public double Real_pay
        {
            get { return real_pay; }
            set { real_pay = value; }
        }
        private string fund_id;
        /// <summary>
        /// 基金代码
        /// </summary>
        public string Fund_id
        {
            get { return fund_id; }
            set { fund_id = value; }
        }
    }
}
