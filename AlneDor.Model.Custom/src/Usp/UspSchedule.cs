using System;
using System.Collections.Generic;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 排班及排班明细
    /// </summary>
    [Serializable]
    public class UspSchedule : BaseModel
    {
        public OuDaySchedule Schedule { get; set; }
        public List<OuDayScheduleDtl> ScheduleDtl { get; set; }
    }
}
