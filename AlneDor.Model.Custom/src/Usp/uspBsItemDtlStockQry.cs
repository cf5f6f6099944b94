using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 项目库存明细查询结果
    /// </summary>
    [Serializable]
    public class uspBsItemDtlStockQry : BaseModel
    {
    }
}
