using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 退货单报表查询
    /// </summary>
    [Serializable]
    public class RptTHBillInfoQry : BaseModel
    {
    }
}
