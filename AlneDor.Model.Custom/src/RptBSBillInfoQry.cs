using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 报损单报表查询
    /// </summary>
    [Serializable]
    public class RptBSBillInfoQry : BaseModel
    {
    }
}
