using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 库房退库单明细
    /// </summary>
    [Serializable]
    public class HuBackDtl : BaseModel
    {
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
        /// 入批次编号
        /// </summary>
        public int InBatchId { get; set; }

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
        /// 备注
        /// </summary>
        public string Memo { get; set; }

        /// <summary>
        /// 是否差价
        /// </summary>
        public bool IsMargin { get; set; }

        /// <summary>
        /// 凭证号
        /// </summary>
        public string VoucherNo { get; set; }
    }
}
