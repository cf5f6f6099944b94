using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 病人照片
    /// </summary>
    [Serializable]
    public class BsPatientPhoto : BaseModel
    {
        /// <summary>
        /// 病人
        /// </summary>
        public int PatientId { get; set; }

        /// <summary>
        /// 照片
        /// </summary>
        public byte[] Photo { get; set; }
    }
}
