using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 试管类型
    /// </summary>
    [Serializable]
    public class BsTubeType : BaseModel
    {
    }
}
