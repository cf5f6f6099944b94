using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 就诊目的
    /// </summary>
    [Serializable]
    public class OuHosPurpose : BaseModel
    {
        /// <summary>
        /// 目的
        /// </summary>
        public string Purpose { get; set; }

        /// <summary>
        /// 挂号ID
        /// </summary>
        public int HosId { get; set; }
    }
}
