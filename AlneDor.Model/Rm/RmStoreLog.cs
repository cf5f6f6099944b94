using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房出入明细
    /// </summary>
    [Serializable]
    public class RmStoreLog : BaseModel
    {
    }
}
