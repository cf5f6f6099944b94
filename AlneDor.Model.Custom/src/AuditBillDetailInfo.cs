using System;
using AlneDor.Model;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 待审核单据明细
    /// </summary>
    [Serializable]
    public class AuditBillDetailInfo : BaseModel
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
        /// 入库单明细审核入库时所需：批次号、条码、生产日期、有效期、生产厂家
        /// </summary>
        public string InBatchNo { get; set; }

        public string BarCode { get; set; }

        public DateTime ProduceDate { get; set; }

        public DateTime LimitDate { get; set; }

        public int ManuId { get; set; }

        /// <summary>
        /// 项目
        /// </summary>
        public int ItemId { get; set; }

        public string ItemName { get; set; }

        public string Spec { get; set; }

        public string UnitName { get; set; }

        /// <summary>
        /// PNo
        /// </summary>
        public string PNo { get; set; }

        /// <summary>
        /// 零售价格
        /// </summary>
        public double RetailPrice { get; set; }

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
    }
}
