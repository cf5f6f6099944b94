using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房住院退药明细
    /// </summary>
    [Serializable]
    public class RmZyBackDtl : BaseModel
    {
    }
}
