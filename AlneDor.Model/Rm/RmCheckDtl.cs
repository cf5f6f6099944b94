using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房盘点明细
    /// </summary>
    [Serializable]
    public class RmCheckDtl : BaseModel
    {
    }
}
