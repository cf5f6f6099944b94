using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房其他入库明细
    /// </summary>
    [Serializable]
    public class RmOtherInDtl : BaseModel
    {
    }
}
