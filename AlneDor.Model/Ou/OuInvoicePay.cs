using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 门诊发票支付方式
    /// </summary>
    [Serializable]
    public class OuInvoicePay : BaseModel
    {
        /// <summary>
        /// 金额
        /// </summary>
        public double Amount { get; set; }

        /// <summary>
        /// 退实付WAYID
        /// </summary>
        public int BackPayWAYID { get; set; }

        /// <summary>
        /// 编码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 发票编号
        /// </summary>
        public int InvoId { get; set; }

        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// 金额
        /// </summary>
        public int Money { get; set; }

        /// <summary>
        /// 金额类型
        /// </summary>
        public double MoneyType { get; set; }

        /// <summary>
        /// 顺序号
        /// </summary>
        public string OrderNO { get; set; }

        /// <summary>
        /// 实付方式名称
        /// </summary>
        public string PayWayName { get; set; }

        /// <summary>
        /// Payway编号
        /// </summary>
        public int PaywayId { get; set; }

        /// <summary>
        /// Sheet号
        /// </summary>
        public string SheetNO { get; set; }
    }
}
