using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房库存
    /// </summary>
    [Serializable]
    public class Rmstores : BaseModel
    {
    }
}
