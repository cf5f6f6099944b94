using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 门诊日排班查询结果
    /// </summary>
    [Serializable]
    public class uspOuDayScheduleQry : BaseModel
    {
        public int BookedNum { get; set; }
        public string DoctorName { get; set; }
        public bool IsStop { get; set; }
        public DateTime ScheduleDate { get; set; }
        public int TimeSpanId { get; set; }
        public string TimeSpanName { get; set; }
    }
}
