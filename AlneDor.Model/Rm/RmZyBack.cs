using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房住院退药单
    /// </summary>
    [Serializable]
    public class RmZyBack : BaseModel
    {
    }
}
