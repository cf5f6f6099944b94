using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 挂号时段明细
    /// </summary>
    [Serializable]
    public class BsRegSpanSub : BaseModel
    {
        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// 时间时段
        /// </summary>
        public int TimeSpanId { get; set; }
    }
}
