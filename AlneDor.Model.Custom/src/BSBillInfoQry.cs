using System;
using AlneDor.Model;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 报损单据明细查询
    /// </summary>
    [Serializable]
    public class BSBillInfoQry : BaseModel
    {
        /// <summary>
        /// 药品数量
        /// </summary>
        public double DrugNum { get; set; }

        /// <summary>
        /// 入批次
        /// </summary>
        public int InBatchId { get; set; }

        /// <summary>
        /// 项目编码
        /// </summary>
        public string ItemCode { get; set; }

        /// <summary>
        /// 项目
        /// </summary>
        public int ItemId { get; set; }

        /// <summary>
        /// 项目名称
        /// </summary>
        public string ItemName { get; set; }

        /// <summary>
        /// ManufactureryName
        /// </summary>
        public string ManufactureryName { get; set; }

        /// <summary>
        /// PNo
        /// </summary>
        public string PNo { get; set; }

        /// <summary>
        /// 原因
        /// </summary>
        public string Reason { get; set; }

        /// <summary>
        /// 零售价格
        /// </summary>
        public double RetailPrice { get; set; }

        /// <summary>
        /// 规格
        /// </summary>
        public string Spec { get; set; }

        /// <summary>
        /// 进货价格
        /// </summary>
        public double StockPrice { get; set; }

        /// <summary>
        /// 合计价格
        /// </summary>
        public double TotalPrice { get; set; }

        /// <summary>
        /// 合计零售
        /// </summary>
        public double TotalRetail { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        public int UnitId { get; set; }

        /// <summary>
        /// 单位名称
        /// </summary>
        public string UnitName { get; set; }
    }
}
