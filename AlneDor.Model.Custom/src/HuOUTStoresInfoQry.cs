using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 出库库存查询结果
    /// </summary>
    [Serializable]
    public class HuOUTStoresInfoQry : BaseModel
    {
        /// <summary>
        /// 入批次号
        /// </summary>
        public string InBatchNo { get; set; }

        /// <summary>
        /// 项目编码
        /// </summary>
        public string ItemCode { get; set; }

        /// <summary>
        /// 项目编号
        /// </summary>
        public int ItemId { get; set; }

        /// <summary>
        /// 项目名称
        /// </summary>
        public string ItemName { get; set; }

        /// <summary>
        /// Manufacturery名称
        /// </summary>
        public string ManufactureryName { get; set; }

        /// <summary>
        /// P号
        /// </summary>
        public string PNo { get; set; }

        /// <summary>
        /// 零售价
        /// </summary>
        public double RetailPrice { get; set; }

        /// <summary>
        /// 规格
        /// </summary>
        public string Spec { get; set; }

        /// <summary>
        /// 库存号
        /// </summary>
        public double StockNum { get; set; }

        /// <summary>
        /// 进价
        /// </summary>
        public double StockPrice { get; set; }

        /// <summary>
        /// 合计单价
        /// </summary>
        public double TotalPrice { get; set; }

        /// <summary>
        /// 合计零售
        /// </summary>
        public double TotalRetail { get; set; }

        /// <summary>
        /// 单位编号
        /// </summary>
        public int UnitId { get; set; }

        /// <summary>
        /// 单位名称
        /// </summary>
        public string UnitName { get; set; }
    }
}
