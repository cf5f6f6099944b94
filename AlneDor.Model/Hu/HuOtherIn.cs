using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 库房其它入库单
    /// </summary>
    [Serializable]
    public class HuOtherIn : BaseModel
    {

    }
}
