using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 转诊历史查询结果
    /// </summary>
    [Serializable]
    public class UspReferralHistoryInquiry : BaseModel
    {
    }
}
