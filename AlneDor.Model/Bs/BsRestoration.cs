using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 修复体
    /// </summary>
    [Serializable]
    public class BsRestoration : BaseModel
    {
    }
}
