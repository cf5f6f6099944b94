using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房调拨明细
    /// </summary>
    [Serializable]
    public class RmMoveDtl : BaseModel
    {
    }
}
