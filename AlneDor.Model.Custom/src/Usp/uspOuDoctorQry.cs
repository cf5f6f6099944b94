using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 门诊医生排班查询结果
    /// </summary>
    [Serializable]
    public class uspOuDoctorQry : BaseModel
    {
        public int DepartmentID { get; set; }
        public bool IsCancel { get; set; }
        public int LocationId { get; set; }
        public string Name { get; set; }
        public int OperId { get; set; }
        public int OuLocationId { get; set; }
        public int RegTypeId { get; set; }
        public int TimeSpanId { get; set; }
        public int WeekPlanID { get; set; }
    }
}
