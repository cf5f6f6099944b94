using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 诊疗处理项目
    /// </summary>
    [Serializable]
    public class DiseProcessProject : BaseModel
    {
        /// <summary>
        /// 是否实付
        /// </summary>
        public bool IsPay { get; set; }

        /// <summary>
        /// 项目编号
        /// </summary>
        public int ItemId { get; set; }

        /// <summary>
        /// 项目类型
        /// </summary>
        public int ItemType { get; set; }

        /// <summary>
        /// Process编号
        /// </summary>
        public int ProcessId { get; set; }

        /// <summary>
        /// Project数量
        /// </summary>
        public double ProjectCount { get; set; }

        /// <summary>
        /// 合计成本
        /// </summary>
        public double TotalCost { get; set; }

        /// <summary>
        /// 单位单价
        /// </summary>
        public double UnitPrice { get; set; }
    }
}
