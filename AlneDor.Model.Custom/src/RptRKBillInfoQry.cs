using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 入库单报表查询
    /// </summary>
    [Serializable]
    public class RptRKBillInfoQry : BaseModel
    {
    }
}
