using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房报损明细
    /// </summary>
    [Serializable]
    public class RmLoseDtl : BaseModel
    {
    }
}
