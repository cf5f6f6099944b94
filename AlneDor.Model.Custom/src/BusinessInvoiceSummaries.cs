using System;
using System.Collections.Generic;
using AlneDor.Model;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 业务发票汇总
    /// </summary>
    [Serializable]
    public class BusinessInvoiceSummaries : BaseModel
    {
        /// <summary>
        /// 数量
        /// </summary>
        public List<uspPayWayAomunt> Count { get; set; }

        /// <summary>
        /// 支付方式
        /// </summary>
        public NoteCount PayWay { get; set; }
    }
}
