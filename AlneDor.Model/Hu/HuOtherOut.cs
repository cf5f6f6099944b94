using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 库房其它出库单
    /// </summary>
    [Serializable]
    public class HuOtherOut : BaseModel
    {

    }
}
