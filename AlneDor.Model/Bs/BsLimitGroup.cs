using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 限制组
    /// </summary>
    [Serializable]
    public class BsLimitGroup : BaseModel
    {
    }
}
