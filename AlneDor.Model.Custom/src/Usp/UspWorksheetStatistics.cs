using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 工作量统计
    /// </summary>
    [Serializable]
    public class UspWorksheetStatistics : BaseModel
    {
    }
}
