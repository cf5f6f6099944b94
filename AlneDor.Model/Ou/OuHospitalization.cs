using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 门诊住院登记
    /// </summary>
    [Serializable]
    public class OuHospitalization : BaseModel
    {
        /// <summary>
        /// Hospitalization类型
        /// </summary>
        public int HospitalizationType { get; set; }

        /// <summary>
        /// 健康体检住院史编号
        /// </summary>
        public int HealthCheckHitId { get; set; }
    }
}
