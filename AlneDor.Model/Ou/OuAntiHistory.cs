using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 门诊过敏史
    /// </summary>
    [Serializable]
    public class OuAntiHistory : BaseModel
    {
        /// <summary>
        /// 健康体检用药情况编号
        /// </summary>
        public int HealthCheckUseId { get; set; }
    }
}
