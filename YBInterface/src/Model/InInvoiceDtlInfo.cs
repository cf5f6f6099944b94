using System;
using System.Data;
using AlneDor.Model;

namespace Model
{
    /// <summary>
    /// 住院发票细目(InInvoiceDtl)。
    /// </summary>
    [Serializable]
    public class InInvoiceDtlInfo : BaseModel
    {
        public InInvoiceDtlInfo() { }

        public InInvoiceDtlInfo(IDataReader datareader)
        {
            Fill(datareader);
        }

        /// <summary>
        /// 项目ID
        /// </summary>
        public int ItemId { get; set; }
        /// <summary>
        /// 是否已退（1 已退）
        /// </summary>
        public int IsCancel { get; set; }
        /// <summary>
        /// 冲减的原细目ID（0 为非冲减）
        /// </summary>
        public int CancelId { get; set; }
        /// <summary>
        /// 费用分类
        /// </summary>
        public int FeeHsId { get; set; }
        /// <summary>
        /// 单价
        /// </summary>
        public double PriceIn { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public double Totality { get; set; }
        /// <summary>
        /// 金额
        /// </summary>
        public double Amount { get; set; }
        /// <summary>
        /// 记账时间
        /// </summary>
        public DateTime RegOperTime { get; set; }
        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime OperTime { get; set; }
        /// <summary>
        /// 备用5（"1" 已上传医保）
        /// </summary>
        public string F5 { get; set; } = string.Empty;
    }
}
