using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 库房退库单明细
    /// </summary>
    [Serializable]
    public class HuBackDtl : BaseModel
    {

    }
}
