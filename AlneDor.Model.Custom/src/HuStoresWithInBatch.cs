using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 带入库批次的库存
    /// </summary>
    [Serializable]
    public class HuStoresWithInBatch : BaseModel
    {
        /// <summary>
        /// 项目编号
        /// </summary>
        public int ItemId { get; set; }

        /// <summary>
        /// Purc单价
        /// </summary>
        public double PurcPrice { get; set; }
    }
}
