using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房分装出库
    /// </summary>
    [Serializable]
    public class RmSplitOut : BaseModel
    {
    }
}
