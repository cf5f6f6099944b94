using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 医生挂号类型查询结果
    /// </summary>
    [Serializable]
    public class uspBsDocRegTypeQry : BaseModel
    {
        public string DoctorName { get; set; }
        public int LocationId { get; set; }
        public string LocationName { get; set; }
        public int TimeSpanId { get; set; }
        public string TimeSpanName { get; set; }
        public int WeekDay { get; set; }
    }
}
