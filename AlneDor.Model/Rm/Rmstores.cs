using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房库存
    /// </summary>
    [Serializable]
    public class Rmstores : BaseModel
    {
        /// <summary>
        /// 药房（科室）
        /// </summary>
        public int RoomId { get; set; }

        /// <summary>
        /// 物品
        /// </summary>
        public int ItemId { get; set; }

        /// <summary>
        /// 来源库房批次（HuStores）
        /// </summary>
        public int InBatchId { get; set; }

        /// <summary>
        /// 供应商
        /// </summary>
        public int CompId { get; set; }

        /// <summary>
        /// 生产日期
        /// </summary>
        public DateTime ProduceDate { get; set; }

        /// <summary>
        /// 有效期
        /// </summary>
        public DateTime LimitDate { get; set; }

        /// <summary>
        /// 库存数量
        /// </summary>
        public double StockNum { get; set; }

        /// <summary>
        /// 进价
        /// </summary>
        public double StockPrice { get; set; }

        /// <summary>
        /// 零售价
        /// </summary>
        public double RetailPrice { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        public int UnitId { get; set; }
    }
}
