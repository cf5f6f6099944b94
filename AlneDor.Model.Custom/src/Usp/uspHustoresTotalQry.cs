using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 库存汇总查询结果
    /// </summary>
    [Serializable]
    public class uspHustoresTotalQry : BaseModel
    {
        public double StockNumSum { get; set; }
        public double TotalPrice { get; set; }
        public double TotalRetail { get; set; }
        public double UnderLineKc { get; set; }
        public double UperLineKc { get; set; }

        /// <summary>
        /// 物品编码
        /// </summary>
        public string ItemCode { get; set; }

        /// <summary>
        /// 物品名称
        /// </summary>
        public string ItemName { get; set; }

        /// <summary>
        /// 规格
        /// </summary>
        public string Spec { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        public string UnitName { get; set; }
    }
}
