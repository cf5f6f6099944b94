using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房单据锁定情况
    /// </summary>
    [Serializable]
    public class RmSending : BaseModel
    {
    }
}
