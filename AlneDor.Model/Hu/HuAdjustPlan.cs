using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 库房调价计划
    /// </summary>
    [Serializable]
    public class HuAdjustPlan : BaseModel
    {

    }
}
