using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 申领单查询
    /// </summary>
    [Serializable]
    public class SLBillInfoQry : BaseModel
    {
    }
}
