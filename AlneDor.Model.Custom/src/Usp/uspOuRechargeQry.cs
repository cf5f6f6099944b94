using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 门诊充值查询结果
    /// </summary>
    [Serializable]
    public class uspOuRechargeQry : BaseModel
    {
    }
}
