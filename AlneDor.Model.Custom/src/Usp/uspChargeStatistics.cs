using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 收费统计
    /// </summary>
    [Serializable]
    public class uspChargeStatistics : BaseModel
    {
    }
}
