using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 请领单报表查询
    /// </summary>
    [Serializable]
    public class RptQSBillInfoQry : BaseModel
    {
    }
}
