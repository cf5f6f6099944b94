using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房住院发药明细
    /// </summary>
    [Serializable]
    public class RmZyOutDtl : BaseModel
    {
    }
}
