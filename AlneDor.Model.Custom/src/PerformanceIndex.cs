using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 绩效指标
    /// </summary>
    [Serializable]
    public class PerformanceIndex : BaseModel
    {
    }
}
