using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房盘盈单
    /// </summary>
    [Serializable]
    public class RmPy : BaseModel
    {
    }
}
