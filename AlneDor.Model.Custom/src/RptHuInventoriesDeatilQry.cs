using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 库存明细报表查询
    /// </summary>
    [Serializable]
    public class RptHuInventoriesDeatilQry : BaseModel
    {
    }
}
