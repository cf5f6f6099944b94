using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房申请退药单
    /// </summary>
    [Serializable]
    public class RmApplback : BaseModel
    {
        public int HouseId { get; set; }

        public int OperId { get; set; }

        public DateTime OperTime { get; set; }

        public int RoomId { get; set; }

        /// <summary>
        /// 单据号
        /// </summary>
        public string BillNo { get; set; }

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
