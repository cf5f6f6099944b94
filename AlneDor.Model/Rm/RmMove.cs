using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房调拨单
    /// </summary>
    [Serializable]
    public class RmMove : BaseModel
    {
    }
}
