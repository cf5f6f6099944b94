using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 体检项目评估
    /// </summary>
    [Serializable]
    public class TjItemAssessment : BaseModel
    {
    }
}
