using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 库存操作统计
    /// </summary>
    [Serializable]
    public class uspStockOperStatist : BaseModel
    {
    }
}
