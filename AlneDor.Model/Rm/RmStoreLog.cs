using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房出入明细
    /// </summary>
    [Serializable]
    public class RmStoreLog : BaseModel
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
        /// 药房库存批次（Rmstores）
        /// </summary>
        public int InBatchId { get; set; }

        /// <summary>
        /// 操作类型
        /// </summary>
        public int LsActType { get; set; }

        /// <summary>
        /// 发生时间
        /// </summary>
        public DateTime HappenTime { get; set; }

        /// <summary>
        /// 发生数量（出为负）
        /// </summary>
        public double HappenNum { get; set; }

        /// <summary>
        /// 发生前库存
        /// </summary>
        public double BeforeStockNum { get; set; }

        /// <summary>
        /// 发生后库存
        /// </summary>
        public double AfterStockNum { get; set; }

        /// <summary>
        /// 进价
        /// </summary>
        public double StockPrice { get; set; }

        /// <summary>
        /// 零售价
        /// </summary>
        public double RetailPrice { get; set; }

        /// <summary>
        /// 单号
        /// </summary>
        public string BillNo { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        public int UnitId { get; set; }
    }
}
