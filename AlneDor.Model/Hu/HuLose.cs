using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 库房报损单
    /// </summary>
    [Serializable]
    public class HuLose : BaseModel
    {
        /// <summary>
        /// 库房编号
        /// </summary>
        public int HouseId { get; set; }

        /// <summary>
        /// 操作员编号
        /// </summary>
        public int OperId { get; set; }

        /// <summary>
        /// 操作员时间
        /// </summary>
        public DateTime OperTime { get; set; }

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

        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }
    }
}
