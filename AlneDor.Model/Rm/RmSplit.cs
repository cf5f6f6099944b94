using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房药品分装
    /// </summary>
    [Serializable]
    public class RmSplit : BaseModel
    {
    }
}
