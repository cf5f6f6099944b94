using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 出入库日志查询结果
    /// </summary>
    [Serializable]
    public class uspHuStoreLogQry : BaseModel
    {
        /// <summary>库房</summary>
        public int HouseId { get; set; }

        /// <summary>物品</summary>
        public int ItemId { get; set; }

        /// <summary>物品编码</summary>
        public string ItemCode { get; set; }

        /// <summary>物品名称</summary>
        public string ItemName { get; set; }

        /// <summary>规格</summary>
        public string Spec { get; set; }

        /// <summary>批号</summary>
        public string PNo { get; set; }

        /// <summary>类型：入库1，出库2</summary>
        public int ActType { get; set; }

        /// <summary>发生时间</summary>
        public DateTime HappenTime { get; set; }

        /// <summary>发生数量</summary>
        public double HappenNum { get; set; }

        /// <summary>发生前批次库存</summary>
        public double BeforeStockNum { get; set; }

        /// <summary>发生后批次库存</summary>
        public double AfterStockNum { get; set; }

        /// <summary>发生前总库存</summary>
        public double BeforeTotalStockNum { get; set; }

        /// <summary>发生后总库存</summary>
        public double AfterTotalStockNum { get; set; }

        /// <summary>进价</summary>
        public double StockPrice { get; set; }

        /// <summary>零售价</summary>
        public double RetailPrice { get; set; }

        /// <summary>单据号</summary>
        public string BillNo { get; set; }

        /// <summary>备注</summary>
        public string Memo { get; set; }

        /// <summary>入库批次</summary>
        public int InBatchId { get; set; }

        /// <summary>单位</summary>
        public int UnitId { get; set; }

        /// <summary>单位名称</summary>
        public string UnitName { get; set; }
    }
}
