using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 库房调价计划明细
    /// </summary>
    [Serializable]
    public class HuAdjustPlanDtl : BaseModel
    {

    }
}
