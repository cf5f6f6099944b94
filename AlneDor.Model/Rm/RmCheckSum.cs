using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房盘点汇总
    /// </summary>
    [Serializable]
    public class RmCheckSum : BaseModel
    {
    }
}
