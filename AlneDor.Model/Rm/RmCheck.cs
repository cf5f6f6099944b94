using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房盘点单
    /// </summary>
    [Serializable]
    public class RmCheck : BaseModel
    {
    }
}
