using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 固定收费
    /// </summary>
    [Serializable]
    public class BsFixCharge : BaseModel
    {
    }
}
