using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房科室退药单
    /// </summary>
    [Serializable]
    public class RmKsBack : BaseModel
    {
    }
}
