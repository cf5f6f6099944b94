using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 库房其它入库单明细
    /// </summary>
    [Serializable]
    public class HuOtherInDtl : BaseModel
    {
        /// <summary>
        /// 单据编号
        /// </summary>
        public int BillId { get; set; }

        /// <summary>
        /// 入库批次号
        /// </summary>
        public string InBatchNo { get; set; }

        /// <summary>
        /// 物品编号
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
        /// 进价
        /// </summary>
        public double StockPrice { get; set; }

        /// <summary>
        /// 零售价
        /// </summary>
        public double RetailPrice { get; set; }

        /// <summary>
        /// 供应商编号
        /// </summary>
        public int CompId { get; set; }

        /// <summary>
        /// 入库日期
        /// </summary>
        public DateTime StoreDate { get; set; }

        /// <summary>
        /// 生产日期
        /// </summary>
        public DateTime ProduceDate { get; set; }

        /// <summary>
        /// 有效期
        /// </summary>
        public DateTime LimitDate { get; set; }

        /// <summary>
        /// 批号
        /// </summary>
        public string PNo { get; set; }
    }
}
