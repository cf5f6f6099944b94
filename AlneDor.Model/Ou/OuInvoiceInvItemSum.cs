using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 门诊发票项目汇总
    /// </summary>
    [Serializable]
    public class OuInvoiceInvItemSum : BaseModel
    {
        /// <summary>
        /// 发票编号
        /// </summary>
        public int InvoId { get; set; }

        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// 项目类别数量
        /// </summary>
        public string ItemCatCnt { get; set; }

        /// <summary>
        /// 项目类别编号
        /// </summary>
        public int ItemCatId { get; set; }

        /// <summary>
        /// 发票项目编号（BsInvMzItem）
        /// </summary>
        public int InvItemId { get; set; }

        /// <summary>
        /// 金额
        /// </summary>
        public double Amount { get; set; }

        /// <summary>
        /// 实付金额
        /// </summary>
        public double AmountPay { get; set; }
    }
}
