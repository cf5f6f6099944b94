using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 发票登记
    /// </summary>
    [Serializable]
    public class GblInvReg : BaseModel
    {
        /// <summary>
        /// 结束发票号
        /// </summary>
        public string EndInvoNo { get; set; }

        /// <summary>
        /// 发票类型
        /// </summary>
        public string InvType { get; set; }

        /// <summary>
        /// 是否结束
        /// </summary>
        public bool IsEnd { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 起始发票号
        /// </summary>
        public string StartInvoNo { get; set; }

        /// <summary>
        /// 操作员
        /// </summary>
        public int OperId { get; set; }

        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime OperTime { get; set; }
    }
}
