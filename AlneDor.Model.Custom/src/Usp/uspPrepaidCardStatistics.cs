using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 预付卡统计
    /// </summary>
    [Serializable]
    public class uspPrepaidCardStatistics : BaseModel
    {
    }
}
