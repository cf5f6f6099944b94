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
    }
}
