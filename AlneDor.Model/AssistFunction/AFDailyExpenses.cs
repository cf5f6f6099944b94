using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 日常开支
    /// </summary>
    [Serializable]
    public class AFDailyExpenses : BaseModel
    {
        /// <summary>
        /// 诊所
        /// </summary>
        public int LocationId { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public int SequenceNo { get; set; }
    }
}
