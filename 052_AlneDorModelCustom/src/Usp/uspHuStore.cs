using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 库存统计
    /// </summary>
    [Serializable]
    public class uspHuStore : BaseModel
    {
    }
}
