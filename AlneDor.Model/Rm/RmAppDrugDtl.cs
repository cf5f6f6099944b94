using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房请领明细
    /// </summary>
    [Serializable]
    public class RmAppDrugDtl : BaseModel
    {
    }
}
