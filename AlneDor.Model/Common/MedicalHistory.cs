using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 病史
    /// </summary>
    [Serializable]
    public class MedicalHistory : BaseModel
    {
        /// <summary>
        /// 病历时间
        /// </summary>
        public DateTime MedicalTime { get; set; }

        /// <summary>
        /// 患者编号
        /// </summary>
        public int PatId { get; set; }
    }
}
