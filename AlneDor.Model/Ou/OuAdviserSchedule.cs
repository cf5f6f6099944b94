using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 咨询师排班
    /// </summary>
    [Serializable]
    public class OuAdviserSchedule : BaseModel
    {
        /// <summary>
        /// 顾问编号
        /// </summary>
        public int AdviserId { get; set; }

        /// <summary>
        /// 预约最后时间
        /// </summary>
        public DateTime BookLastTime { get; set; }

        /// <summary>
        /// 预约合计
        /// </summary>
        public int BookTotal { get; set; }

        /// <summary>
        /// 是否停止
        /// </summary>
        public bool IsStop { get; set; }

        /// <summary>
        /// 操作员编号
        /// </summary>
        public int OperId { get; set; }

        /// <summary>
        /// 排班日期
        /// </summary>
        public DateTime ScheduleDate { get; set; }

        /// <summary>
        /// 排序号
        /// </summary>
        public int SortNO { get; set; }

        /// <summary>
        /// 停止操作员编号
        /// </summary>
        public int StopOperId { get; set; }
    }
}
