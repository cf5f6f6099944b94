using System;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// 带标识的病历记录
    /// </summary>
    [Serializable]
    public class IdToothCaseHistory
    {
        /// <summary>
        /// 病历记录
        /// </summary>
        public BaseModel ToothHistory { get; set; }
    }
}
