using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 出库单报表查询
    /// </summary>
    [Serializable]
    public class RptCKBillInfoQry : BaseModel
    {
    }
}
