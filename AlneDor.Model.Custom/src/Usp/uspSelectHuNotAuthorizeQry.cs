using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 未审核单据查询结果
    /// </summary>
    [Serializable]
    public class uspSelectHuNotAuthorizeQry : BaseModel
    {
        public string Type { get; set; }

        /// <summary>
        /// 单据号
        /// </summary>
        public string BillNo { get; set; }

        /// <summary>
        /// 单据日期
        /// </summary>
        public DateTime OperTime { get; set; }

        /// <summary>
        /// 业务类型
        /// </summary>
        public int LsActType { get; set; }

        /// <summary>
        /// 进价金额
        /// </summary>
        public double StockTotle { get; set; }

        /// <summary>
        /// 零售金额
        /// </summary>
        public double RetailTotle { get; set; }
    }
}
