using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房科室出库单
    /// </summary>
    [Serializable]
    public class RmKsOut : BaseModel
    {
    }
}
