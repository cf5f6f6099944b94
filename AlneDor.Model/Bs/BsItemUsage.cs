using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 项目用法
    /// </summary>
    [Serializable]
    public class BsItemUsage : BaseModel
    {
    }
}
