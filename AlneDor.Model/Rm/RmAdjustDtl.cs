using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房调价明细
    /// </summary>
    [Serializable]
    public class RmAdjustDtl : BaseModel
    {
    }
}
