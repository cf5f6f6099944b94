using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 护士排班查询结果
    /// </summary>
    [Serializable]
    public class uspNursesScheduleQry : BaseModel
    {
        public bool IsStop { get; set; }
        public int LocationId { get; set; }
        public string NurseName { get; set; }
        public DateTime ScheduleDate { get; set; }
        public string TimeSpanName { get; set; }
    }
}
