using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 库房盘点单明细
    /// </summary>
    [Serializable]
    public class HuCheckDtl : BaseModel
    {
        /// <summary>
        /// 退入
        /// </summary>
        public double BackIn { get; set; }

        /// <summary>
        /// 退出
        /// </summary>
        public double BackOut { get; set; }

        /// <summary>
        /// 单据编号
        /// </summary>
        public int BillId { get; set; }

        /// <summary>
        /// 进货入
        /// </summary>
        public double BuyIn { get; set; }

        /// <summary>
        /// 检查号
        /// </summary>
        public double CheckNum { get; set; }

        /// <summary>
        /// 供应商编号
        /// </summary>
        public int CompId { get; set; }

        /// <summary>
        /// Compare
        /// </summary>
        public string Compare { get; set; }

        /// <summary>
        /// 科室出
        /// </summary>
        public double DeptOut { get; set; }

        /// <summary>
        /// 入批次编号
        /// </summary>
        public int InBatchId { get; set; }

        /// <summary>
        /// 入库号
        /// </summary>
        public double InstoreNum { get; set; }

        /// <summary>
        /// 是否余额
        /// </summary>
        public bool IsBalance { get; set; }

        /// <summary>
        /// 项目编号
        /// </summary>
        public int ItemId { get; set; }

        /// <summary>
        /// 报损出
        /// </summary>
        public double LoseOut { get; set; }

        /// <summary>
        /// 其他入
        /// </summary>
        public double OtherIn { get; set; }

        /// <summary>
        /// 零售单价
        /// </summary>
        public double RetailPrice { get; set; }

        /// <summary>
        /// 销售出
        /// </summary>
        public double SaleOut { get; set; }

        /// <summary>
        /// Stcok号
        /// </summary>
        public double StcokNum { get; set; }

        /// <summary>
        /// 库存单价
        /// </summary>
        public double StockPrice { get; set; }

        /// <summary>
        /// 单位编号
        /// </summary>
        public int UnitId { get; set; }
    }
}
