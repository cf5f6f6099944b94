using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 考勤记录查询结果
    /// </summary>
    [Serializable]
    public class uspAttendanceRecordQry : BaseModel
    {
        public int EmployeeId { get; set; }
        public string EmployeeName { get; set; }
        public int AttendanceMonth { get; set; }
        public int LocationId { get; set; }
        public int OperId { get; set; }
        public DateTime OperTime { get; set; }
        public int SequenceNo { get; set; }
    }
}
