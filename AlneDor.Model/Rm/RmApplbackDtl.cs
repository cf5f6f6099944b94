using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房申请退药明细
    /// </summary>
    [Serializable]
    public class RmApplbackDtl : BaseModel
    {
    }
}
