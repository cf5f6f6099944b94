using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 科室领用单据查询结果
    /// </summary>
    [Serializable]
    public class KKBillInfoQry : BaseModel
    {

    }
}
