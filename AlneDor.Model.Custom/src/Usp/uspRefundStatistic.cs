using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 退费统计
    /// </summary>
    [Serializable]
    public class uspRefundStatistic : BaseModel
    {
    }
}
