using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房其他出库明细
    /// </summary>
    [Serializable]
    public class RmOutOthDtl : BaseModel
    {
    }
}
