using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 医疗分析统计
    /// </summary>
    [Serializable]
    public class uspMedicalAnaly : BaseModel
    {
    }
}
