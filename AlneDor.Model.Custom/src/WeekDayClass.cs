using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 星期
    /// </summary>
    [Serializable]
    public class WeekDayClass : BaseModel
    {
    }
}
