using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房报损单
    /// </summary>
    [Serializable]
    public class RmLose : BaseModel
    {
    }
}
