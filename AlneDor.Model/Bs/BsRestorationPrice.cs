using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 修复体价格
    /// </summary>
    [Serializable]
    public class BsRestorationPrice : BaseModel
    {
    }
}
