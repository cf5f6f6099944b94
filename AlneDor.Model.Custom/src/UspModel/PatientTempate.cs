using System;

namespace AlneDor.Model.Custom.UspModel
{
    /// <summary>
    /// 关怀短信 病人或会员查询结果
    /// </summary>
    [Serializable]
    public class PatientTempate
    {
    }
}
