using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 排班配置
    /// </summary>
    [Serializable]
    public class SchedulerCongfig : BaseModel
    {
    }
}
