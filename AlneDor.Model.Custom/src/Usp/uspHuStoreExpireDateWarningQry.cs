using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 有效期预警查询结果
    /// </summary>
    [Serializable]
    public class uspHuStoreExpireDateWarningQry : BaseModel
    {
        /// <summary>
        /// 药品名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 批号
        /// </summary>
        public string InBatchNo { get; set; }

        /// <summary>
        /// 有效期
        /// </summary>
        public DateTime LimitDate { get; set; }

        /// <summary>
        /// 库存数量
        /// </summary>
        public double StockNum { get; set; }
    }
}
