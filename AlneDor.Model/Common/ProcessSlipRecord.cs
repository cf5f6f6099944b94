using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 处理单记录
    /// </summary>
    [Serializable]
    public class ProcessSlipRecord : BaseModel
    {
        /// <summary>
        /// 是否已支付
        /// </summary>
        public bool IsPay { get; set; }

        /// <summary>
        /// 支付金额
        /// </summary>
        public double PayCost { get; set; }

        /// <summary>
        /// 支付数量
        /// </summary>
        public double PayCounts { get; set; }
    }
}
