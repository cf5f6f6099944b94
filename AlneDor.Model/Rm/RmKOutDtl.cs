using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房科室出库明细
    /// </summary>
    [Serializable]
    public class RmKOutDtl : BaseModel
    {
    }
}
