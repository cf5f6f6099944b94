using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 库房其它入库单明细
    /// </summary>
    [Serializable]
    public class HuOtherInDtl : BaseModel
    {

    }
}
