using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房分装入库
    /// </summary>
    [Serializable]
    public class RmSplitIn : BaseModel
    {
    }
}
