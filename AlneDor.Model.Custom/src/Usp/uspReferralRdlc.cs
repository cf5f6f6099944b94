using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 转诊报表数据
    /// </summary>
    [Serializable]
    public class uspReferralRdlc : BaseModel
    {
    }
}
