using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 员工考勤记录
    /// </summary>
    [Serializable]
    public class AFAttendanceRecord : BaseModel
    {
        /// <summary>
        /// 考勤月
        /// </summary>
        public int AttendanceMonth { get; set; }

        /// <summary>
        /// 员工
        /// </summary>
        public int EmployeeId { get; set; }

        /// <summary>
        /// 诊所
        /// </summary>
        public int LocationId { get; set; }

        /// <summary>
        /// 操作员
        /// </summary>
        public int OperId { get; set; }

        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime OperTime { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public int SequenceNo { get; set; }
    }
}
