using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 门诊用药记录
    /// </summary>
    [Serializable]
    public class OuUseDrug : BaseModel
    {
        /// <summary>
        /// 健康体检用药情况编号
        /// </summary>
        public int HealthCheckUseId { get; set; }
    }
}
