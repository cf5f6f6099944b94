using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 退库单报表查询
    /// </summary>
    [Serializable]
    public class RptTKBillInfoQry : BaseModel
    {
    }
}
