using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房其他入库单
    /// </summary>
    [Serializable]
    public class RmOtherIn : BaseModel
    {
    }
}
