using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 门诊服务
    /// </summary>
    [Serializable]
    public class OuService : BaseModel
    {
        /// <summary>
        /// 创建日期
        /// </summary>
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// 科室编号
        /// </summary>
        public int LocationId { get; set; }

        /// <summary>
        /// 门诊就诊信息编号
        /// </summary>
        public int OuHosInfoId { get; set; }

        /// <summary>
        /// 患者编号
        /// </summary>
        public int PatientId { get; set; }

        /// <summary>
        /// 服务类型
        /// </summary>
        public int ServiceType { get; set; }

        /// <summary>
        /// 用户编号
        /// </summary>
        public int UserId { get; set; }
    }
}
