using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 发药单据查询结果
    /// </summary>
    [Serializable]
    public class FQBillInfoQry : BaseModel
    {
        /// <summary>
        /// 药品号
        /// </summary>
        public double DrugNum { get; set; }

        /// <summary>
        /// 项目编码
        /// </summary>
        public string ItemCode { get; set; }

        /// <summary>
        /// 项目编号
        /// </summary>
        public int ItemId { get; set; }

        /// <summary>
        /// 项目名称
        /// </summary>
        public string ItemName { get; set; }

        /// <summary>
        /// 零售单价
        /// </summary>
        public double RetailPrice { get; set; }

        /// <summary>
        /// 规格
        /// </summary>
        public string Spec { get; set; }

        /// <summary>
        /// 单位编号
        /// </summary>
        public int UnitId { get; set; }

        /// <summary>
        /// 单位名称
        /// </summary>
        public string UnitName { get; set; }

        /// <summary>
        /// 零售金额
        /// </summary>
        public double TotalRetail { get; set; }
    }
}
