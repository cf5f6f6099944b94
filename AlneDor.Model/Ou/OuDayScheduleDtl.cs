using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 门诊日排班明细
    /// </summary>
    [Serializable]
    public class OuDayScheduleDtl : BaseModel
    {
        /// <summary>
        /// Booklimit号
        /// </summary>
        public int BooklimitNum { get; set; }

        /// <summary>
        /// 排班编号
        /// </summary>
        public int ScheduleID { get; set; }

        /// <summary>
        /// 时间时段子编号
        /// </summary>
        public int TimeSpanSubID { get; set; }

        /// <summary>
        /// 合计号
        /// </summary>
        public double TotalNum { get; set; }
    }
}
