using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 会员余额统计
    /// </summary>
    [Serializable]
    public class uspCemberBalance : BaseModel
    {
    }
}
