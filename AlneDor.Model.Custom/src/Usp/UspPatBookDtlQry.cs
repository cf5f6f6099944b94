using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 病人预约明细查询结果
    /// </summary>
    [Serializable]
    public class UspPatBookDtlQry : BaseModel
    {
        public string DoctorName { get; set; }
        public DateTime PreRegTime { get; set; }
        public string PreRegTimeSpan { get; set; }
    }
}
