using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房其他出库单
    /// </summary>
    [Serializable]
    public class RmOutOth : BaseModel
    {
    }
}
