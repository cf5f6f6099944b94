using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房出库明细
    /// </summary>
    [Serializable]
    public class RmOutDtl : BaseModel
    {
    }
}
