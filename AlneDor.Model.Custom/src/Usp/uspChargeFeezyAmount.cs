using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 收费冻结金额统计
    /// </summary>
    [Serializable]
    public class uspChargeFeezyAmount : BaseModel
    {
    }
}
