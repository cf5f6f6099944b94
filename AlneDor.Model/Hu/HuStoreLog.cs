using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 库存变动日志
    /// </summary>
    [Serializable]
    public class HuStoreLog : BaseModel
    {
        /// <summary>
        /// 动作状态
        /// </summary>
        public int ActionStatus { get; set; }

        /// <summary>
        /// 后库存号
        /// </summary>
        public double AfterStockNum { get; set; }

        /// <summary>
        /// 后合计库存号
        /// </summary>
        public double AfterTotalStockNum { get; set; }

        /// <summary>
        /// 条形编码
        /// </summary>
        public string BarCode { get; set; }

        /// <summary>
        /// 前库存号
        /// </summary>
        public double BeforeStockNum { get; set; }

        /// <summary>
        /// 前合计库存号
        /// </summary>
        public double BeforeTotalStockNum { get; set; }

        /// <summary>
        /// 单据号
        /// </summary>
        public string BillNo { get; set; }

        /// <summary>
        /// Emp编号
        /// </summary>
        public int EmpId { get; set; }

        /// <summary>
        /// 发生号
        /// </summary>
        public double HappenNum { get; set; }

        /// <summary>
        /// 发生时间
        /// </summary>
        public DateTime HappenTime { get; set; }

        /// <summary>
        /// 医院编号
        /// </summary>
        public int HospitalID { get; set; }

        /// <summary>
        /// 库房编号
        /// </summary>
        public int HouseId { get; set; }

        /// <summary>
        /// 入批次编号
        /// </summary>
        public int InBatchId { get; set; }

        /// <summary>
        /// 项目编号
        /// </summary>
        public int ItemId { get; set; }

        /// <summary>
        /// 关联编号
        /// </summary>
        public int LinkID { get; set; }

        /// <summary>
        /// 业务类型
        /// </summary>
        public int LsActType { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }

        /// <summary>
        /// 零售单价
        /// </summary>
        public double RetailPrice { get; set; }

        /// <summary>
        /// 库存单价
        /// </summary>
        public double StockPrice { get; set; }

        /// <summary>
        /// 库存日期
        /// </summary>
        public DateTime StoreDate { get; set; }

        /// <summary>
        /// 库存名称
        /// </summary>
        public string StoreName { get; set; }

        /// <summary>
        /// 库存单价
        /// </summary>
        public double StorePrice { get; set; }

        /// <summary>
        /// 库存数量
        /// </summary>
        public double StoreQty { get; set; }

        /// <summary>
        /// 库存时间
        /// </summary>
        public string StoreTime { get; set; }

        /// <summary>
        /// Terminal签名
        /// </summary>
        public string TerminalSign { get; set; }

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
