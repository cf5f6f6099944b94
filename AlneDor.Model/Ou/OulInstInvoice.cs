using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 分期付款发票
    /// </summary>
    [Serializable]
    public class OulInstInvoice : BaseModel
    {
        /// <summary>
        /// Hou编号
        /// </summary>
        public int HouId { get; set; }

        /// <summary>
        /// 是否Distributed
        /// </summary>
        public bool IsDistributed { get; set; }

        /// <summary>
        /// 操作比例
        /// </summary>
        public string OpRate { get; set; }

        /// <summary>
        /// RgRtPresTag
        /// </summary>
        public string RgRtPresTag { get; set; }
    }
}
