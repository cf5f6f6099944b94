using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 其它出库单据查询结果
    /// </summary>
    [Serializable]
    public class OTBillInfoQry : BaseModel
    {

    }
}
