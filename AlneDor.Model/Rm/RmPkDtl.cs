using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房盘亏明细
    /// </summary>
    [Serializable]
    public class RmPkDtl : BaseModel
    {
    }
}
