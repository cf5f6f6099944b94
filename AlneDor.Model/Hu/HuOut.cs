using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 库房出库单
    /// </summary>
    [Serializable]
    public class HuOut : BaseModel
    {
        /// <summary>
        /// 申请编号
        /// </summary>
        public int ApplyId { get; set; }

        /// <summary>
        /// 单据号2
        /// </summary>
        public string BillNO2 { get; set; }

        /// <summary>
        /// 单据号
        /// </summary>
        public string BillNo { get; set; }

        /// <summary>
        /// Depot编号
        /// </summary>
        public int DepotId { get; set; }

        /// <summary>
        /// 库房编号
        /// </summary>
        public int HouseId { get; set; }

        /// <summary>
        /// 是否签名
        /// </summary>
        public bool IsSign { get; set; }

        /// <summary>
        /// 操作员编号
        /// </summary>
        public int OperId { get; set; }

        /// <summary>
        /// 操作员时间
        /// </summary>
        public DateTime OperTime { get; set; }

        /// <summary>
        /// 出备注
        /// </summary>
        public string OutMemo { get; set; }

        /// <summary>
        /// 诊室编号
        /// </summary>
        public int RoomId { get; set; }

        /// <summary>
        /// 签名操作员编号
        /// </summary>
        public int SignOperId { get; set; }

        /// <summary>
        /// 签名时间
        /// </summary>
        public DateTime SignTime { get; set; }

        /// <summary>
        /// 药房操作员编号
        /// </summary>
        public int YFOperId { get; set; }

        /// <summary>
        /// 药房操作员时间
        /// </summary>
        public DateTime YFOperTime { get; set; }

        /// <summary>
        /// 药房签名
        /// </summary>
        public bool YFSign { get; set; }
    }
}
