using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房科室退药明细
    /// </summary>
    [Serializable]
    public class RmKsBackDtl : BaseModel
    {
    }
}
