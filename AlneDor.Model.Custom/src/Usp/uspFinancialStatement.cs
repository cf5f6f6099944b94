using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 财务报表
    /// </summary>
    [Serializable]
    public class uspFinancialStatement : BaseModel
    {
    }
}
