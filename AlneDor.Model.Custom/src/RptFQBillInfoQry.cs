using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 分期单报表查询
    /// </summary>
    [Serializable]
    public class RptFQBillInfoQry : BaseModel
    {
    }
}
