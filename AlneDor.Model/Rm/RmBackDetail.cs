using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房退库明细
    /// </summary>
    [Serializable]
    public class RmBackDetail : BaseModel
    {
    }
}
