using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 门诊日排班
    /// </summary>
    [Serializable]
    public class OuDaySchedule : BaseModel
    {
        /// <summary>
        /// 删除时间
        /// </summary>
        public DateTime DeleteTime { get; set; }

        /// <summary>
        /// 删除操作员编号
        /// </summary>
        public int DeletedOperID { get; set; }

        /// <summary>
        /// 诊室编号
        /// </summary>
        public int DiagRoomID { get; set; }

        /// <summary>
        /// 医生编号
        /// </summary>
        public int DoctorId { get; set; }

        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// 是否停止
        /// </summary>
        public bool IsStop { get; set; }

        /// <summary>
        /// 科室编号
        /// </summary>
        public int LocationId { get; set; }

        /// <summary>
        /// 操作员编号
        /// </summary>
        public int OperId { get; set; }

        /// <summary>
        /// 操作员时间
        /// </summary>
        public DateTime OperTime { get; set; }

        /// <summary>
        /// 挂号类型编号
        /// </summary>
        public int RegTypeId { get; set; }

        /// <summary>
        /// 排班日期
        /// </summary>
        public DateTime ScheduleDate { get; set; }

        /// <summary>
        /// 停止操作员编号
        /// </summary>
        public int StopOperID { get; set; }

        /// <summary>
        /// 时间时段编号
        /// </summary>
        public int TimeSpanId { get; set; }

        /// <summary>
        /// 限号数（挂号号源总数）
        /// </summary>
        public int TotalNum { get; set; }

        /// <summary>
        /// 预约限号数
        /// </summary>
        public int BookLimitNum { get; set; }

        /// <summary>
        /// 星期计划编号
        /// </summary>
        public int WeekPlanID { get; set; }
    }
}
