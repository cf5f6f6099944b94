using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 库存明细查询结果
    /// </summary>
    [Serializable]
    public class uspHustoresDtailQry : BaseModel
    {
        public double PriceTotal { get; set; }
        public double RetailTotal { get; set; }

        /// <summary>
        /// 批次的物品、批号、有效期、数量与单价
        /// </summary>
        public string ItemCode { get; set; }
        public string ItemName { get; set; }
        public string Spec { get; set; }
        public string UnitName { get; set; }
        public string PNo { get; set; }
        public DateTime LimitDate { get; set; }
        public double StockNum { get; set; }
        public double StockPrice { get; set; }
        public double RetailPrice { get; set; }
    }
}
