using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 库房其它入库单
    /// </summary>
    [Serializable]
    public class HuOtherIn : BaseModel
    {
        /// <summary>
        /// 单据号
        /// </summary>
        public string BillNo { get; set; }

        /// <summary>
        /// 库房编号
        /// </summary>
        public int HouseId { get; set; }

        /// <summary>
        /// 入库原因
        /// </summary>
        public string Reason { get; set; }

        /// <summary>
        /// 是否签名
        /// </summary>
        public bool IsSign { get; set; }

        /// <summary>
        /// 签名操作员编号
        /// </summary>
        public int SignOperId { get; set; }

        /// <summary>
        /// 签名时间
        /// </summary>
        public DateTime SignTime { get; set; }
    }
}
