using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 用法项目
    /// </summary>
    [Serializable]
    public class BsUsageItem : BaseModel
    {
        /// <summary>
        /// 项目
        /// </summary>
        public int ItemId { get; set; }

        /// <summary>
        /// 诊所
        /// </summary>
        public int LocationId { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime ModiTime { get; set; }

        /// <summary>
        /// 上级
        /// </summary>
        public int ParentId { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public double Totality { get; set; }

        /// <summary>
        /// 用法
        /// </summary>
        public int UsageId { get; set; }
    }
}
