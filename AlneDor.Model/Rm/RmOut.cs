using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房出库单
    /// </summary>
    [Serializable]
    public class RmOut : BaseModel
    {
    }
}
