using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 出库统计
    /// </summary>
    [Serializable]
    public class uspHuOut : BaseModel
    {
    }
}
