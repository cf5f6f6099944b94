using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 病历就诊记录
    /// </summary>
    [Serializable]
    public class AdEmrVisits : BaseModel
    {
        /// <summary>
        /// 就诊
        /// </summary>
        public int HosId { get; set; }
    }
}
