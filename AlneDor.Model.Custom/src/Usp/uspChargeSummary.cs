using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 收费汇总
    /// </summary>
    [Serializable]
    public class uspChargeSummary : BaseModel
    {
    }
}
