using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房盘盈明细
    /// </summary>
    [Serializable]
    public class RmPyDtl : BaseModel
    {
    }
}
