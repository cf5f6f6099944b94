using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 分期付款明细
    /// </summary>
    [Serializable]
    public class OulInstDetails : BaseModel
    {
        /// <summary>
        /// Hou编号
        /// </summary>
        public int HouId { get; set; }

        /// <summary>
        /// 项目编号
        /// </summary>
        public int ItemId { get; set; }

        /// <summary>
        /// Quantity
        /// </summary>
        public double Quantity { get; set; }

        /// <summary>
        /// 零售单价
        /// </summary>
        public double RetailPrice { get; set; }

        /// <summary>
        /// RgRtDis标志
        /// </summary>
        public bool RgRtDisFlag { get; set; }

        /// <summary>
        /// Sequence
        /// </summary>
        public string Sequence { get; set; }

        /// <summary>
        /// 库存单价
        /// </summary>
        public double StockPrice { get; set; }

        /// <summary>
        /// 单位编号
        /// </summary>
        public int UnitID { get; set; }
    }
}
