using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房请领明细
    /// </summary>
    [Serializable]
    public class RmAppDrugDtl : BaseModel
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
        /// 数量
        /// </summary>
        public double DrugNum { get; set; }

        /// <summary>
        /// 零售单价
        /// </summary>
        public double RetailPrice { get; set; }
    }
}
