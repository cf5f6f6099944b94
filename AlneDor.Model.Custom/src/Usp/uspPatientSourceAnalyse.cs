using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 病人来源分析
    /// </summary>
    [Serializable]
    public class uspPatientSourceAnalyse : BaseModel
    {
    }
}
