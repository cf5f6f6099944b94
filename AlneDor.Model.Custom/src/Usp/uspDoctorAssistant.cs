using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 医生助理工作量统计
    /// </summary>
    [Serializable]
    public class uspDoctorAssistant : BaseModel
    {
    }
}
