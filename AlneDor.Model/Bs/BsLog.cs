using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 参数变更日志
    /// </summary>
    [Serializable]
    public class BsLog : BaseModel
    {
    }
}
