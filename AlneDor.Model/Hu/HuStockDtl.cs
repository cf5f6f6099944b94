using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 库房入库单明细
    /// </summary>
    [Serializable]
    public class HuStockDtl : BaseModel
    {
        /// <summary>
        /// 入批次号
        /// </summary>
        public string InBatchNo { get; set; }

        /// <summary>
        /// 单据编号
        /// </summary>
        public int BillId { get; set; }

        /// <summary>
        /// 项目编号
        /// </summary>
        public int ItemId { get; set; }

        /// <summary>
        /// 单位编号
        /// </summary>
        public int UnitId { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public double DrugNum { get; set; }

        /// <summary>
        /// 库存单价
        /// </summary>
        public double StockPrice { get; set; }

        /// <summary>
        /// 零售单价
        /// </summary>
        public double RetailPrice { get; set; }

        /// <summary>
        /// 条形编码
        /// </summary>
        public string BarCode { get; set; }

        /// <summary>
        /// 生产日期
        /// </summary>
        public DateTime ProduceDate { get; set; }

        /// <summary>
        /// 有效期
        /// </summary>
        public DateTime LimitDate { get; set; }

        /// <summary>
        /// 生产厂商编号
        /// </summary>
        public int ManuId { get; set; }

        /// <summary>
        /// 批号
        /// </summary>
        public string PNo { get; set; }
    }
}
