using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房调价单
    /// </summary>
    [Serializable]
    public class RmAdjust : BaseModel
    {
    }
}
