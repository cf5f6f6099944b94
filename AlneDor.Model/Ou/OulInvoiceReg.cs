using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 发票登记
    /// </summary>
    [Serializable]
    public class OulInvoiceReg : BaseModel
    {
        /// <summary>
        /// 发票号
        /// </summary>
        public string InvoNo { get; set; }

        /// <summary>
        /// 操作员编号
        /// </summary>
        public int OperId { get; set; }
    }
}
