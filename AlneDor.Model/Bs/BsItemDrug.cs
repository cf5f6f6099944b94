using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药品项目
    /// </summary>
    [Serializable]
    public class BsItemDrug : BaseModel
    {
        /// <summary>
        /// 提前预警
        /// </summary>
        public string AheadAlert { get; set; }

        /// <summary>
        /// 化学名称
        /// </summary>
        public string ChemName { get; set; }

        /// <summary>
        /// 剂型
        /// </summary>
        public int FormId { get; set; }

        /// <summary>
        /// 项目
        /// </summary>
        public int ItemId { get; set; }

        /// <summary>
        /// 正常线库存
        /// </summary>
        public string NormalLineKc { get; set; }

        /// <summary>
        /// 零售价格库存
        /// </summary>
        public double RetailPriceKc { get; set; }

        /// <summary>
        /// 进货价格库存
        /// </summary>
        public double StockPriceKc { get; set; }

        /// <summary>
        /// UnderlineKc
        /// </summary>
        public double UnderlineKc { get; set; }

        /// <summary>
        /// 单位库存
        /// </summary>
        public string UnitKc { get; set; }

        /// <summary>
        /// UperlineKc
        /// </summary>
        public string UperlineKc { get; set; }
    }
}
