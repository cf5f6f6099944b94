using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 库房库存
    /// </summary>
    [Serializable]
    public class HuStores : BaseModel
    {
        /// <summary>
        /// 动作状态
        /// </summary>
        public int ActionStatus { get; set; }

        /// <summary>
        /// 条形编码
        /// </summary>
        public string BarCode { get; set; }

        /// <summary>
        /// 供应商编号
        /// </summary>
        public int CompId { get; set; }

        /// <summary>
        /// 调剂
        /// </summary>
        public string Dispense { get; set; }

        /// <summary>
        /// 调剂名称
        /// </summary>
        public string DispenseName { get; set; }

        /// <summary>
        /// 标志停止
        /// </summary>
        public bool FlagStop { get; set; }

        /// <summary>
        /// 库房编号
        /// </summary>
        public int HouseId { get; set; }

        /// <summary>
        /// 入批次编号
        /// </summary>
        public int InBatchId { get; set; }

        /// <summary>
        /// 入批次号
        /// </summary>
        public string InBatchNo { get; set; }

        /// <summary>
        /// 入库号
        /// </summary>
        public double InstoreNum { get; set; }

        /// <summary>
        /// 是否余额
        /// </summary>
        public bool IsBalance { get; set; }

        /// <summary>
        /// 是否Bid
        /// </summary>
        public bool IsBid { get; set; }

        /// <summary>
        /// 项目编号
        /// </summary>
        public int ItemId { get; set; }

        /// <summary>
        /// 限制日期
        /// </summary>
        public DateTime LimitDate { get; set; }

        /// <summary>
        /// 关联编号
        /// </summary>
        public int LinkID { get; set; }

        /// <summary>
        /// 科室编号
        /// </summary>
        public int LocationId { get; set; }

        /// <summary>
        /// MANUID
        /// </summary>
        public int MANUID { get; set; }

        /// <summary>
        /// 原库存号
        /// </summary>
        public double OldStockNum { get; set; }

        /// <summary>
        /// P号
        /// </summary>
        public string PNo { get; set; }

        /// <summary>
        /// PROAREAID
        /// </summary>
        public int PROAREAID { get; set; }

        /// <summary>
        /// Produce日期
        /// </summary>
        public DateTime ProduceDate { get; set; }

        /// <summary>
        /// 零售单价
        /// </summary>
        public double RetailPrice { get; set; }

        /// <summary>
        /// 库存号
        /// </summary>
        public double StockNum { get; set; }

        /// <summary>
        /// 库存单价
        /// </summary>
        public double StockPrice { get; set; }

        /// <summary>
        /// 停止日期
        /// </summary>
        public DateTime StopDate { get; set; }

        /// <summary>
        /// 库存日期
        /// </summary>
        public DateTime StoreDate { get; set; }

        /// <summary>
        /// 库存名称
        /// </summary>
        public string StoreName { get; set; }

        /// <summary>
        /// 库存数量
        /// </summary>
        public double? StoreQty { get; set; }

        /// <summary>
        /// 类型编号
        /// </summary>
        public int TypeId { get; set; }

        /// <summary>
        /// 单位编号
        /// </summary>
        public int UnitId { get; set; }
    }
}
