using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房住院发药单
    /// </summary>
    [Serializable]
    public class RmZyOut : BaseModel
    {
    }
}
