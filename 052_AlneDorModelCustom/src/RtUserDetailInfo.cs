using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 远程培训用户明细
    /// </summary>
    [Serializable]
    public class RtUserDetailInfo : BaseModel
    {
    }
}
