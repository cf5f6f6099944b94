using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 库房盘点单
    /// </summary>
    [Serializable]
    public class HuCheck : BaseModel
    {
        /// <summary>
        /// 单据号
        /// </summary>
        public string BillNo { get; set; }

        /// <summary>
        /// 检查时间
        /// </summary>
        public DateTime CheckTime { get; set; }

        /// <summary>
        /// 库房编号
        /// </summary>
        public int HouseId { get; set; }

        /// <summary>
        /// 是否检查
        /// </summary>
        public bool IsCheck { get; set; }

        /// <summary>
        /// 操作员编号
        /// </summary>
        public int OperId { get; set; }

        /// <summary>
        /// 操作员时间
        /// </summary>
        public DateTime OperTime { get; set; }
    }
}
