using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 性别
    /// </summary>
    [Serializable]
    public class BsSex : BaseModel
    {
    }
}
