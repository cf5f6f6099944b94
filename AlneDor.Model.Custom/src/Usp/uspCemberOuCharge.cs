using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 会员门诊消费统计
    /// </summary>
    [Serializable]
    public class uspCemberOuCharge : BaseModel
    {
    }
}
