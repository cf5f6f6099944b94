using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房退库单
    /// </summary>
    [Serializable]
    public class RmBack : BaseModel
    {
    }
}
