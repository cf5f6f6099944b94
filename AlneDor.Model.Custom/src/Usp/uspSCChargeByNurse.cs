using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 按护士统计收费
    /// </summary>
    [Serializable]
    public class uspSCChargeByNurse : BaseModel
    {
    }
}
