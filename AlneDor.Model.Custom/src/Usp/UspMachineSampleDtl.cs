using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 仪器样本明细
    /// </summary>
    [Serializable]
    public class UspMachineSampleDtl : BaseModel
    {
    }
}
