using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 门诊会诊记录
    /// </summary>
    [Serializable]
    public class OuConsultation : BaseModel
    {
        /// <summary>
        /// Attache路径
        /// </summary>
        public string AttachePath { get; set; }

        /// <summary>
        /// 病例历史
        /// </summary>
        public string CaseHistory { get; set; }

        /// <summary>
        /// 会诊医嘱
        /// </summary>
        public string ConsultationAdvice { get; set; }

        /// <summary>
        /// 会诊Doctors
        /// </summary>
        public string ConsultationDoctors { get; set; }

        /// <summary>
        /// 会诊原因
        /// </summary>
        public string ConsultationReason { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndTime { get; set; }

        /// <summary>
        /// 组编号
        /// </summary>
        public string GroupId { get; set; }

        /// <summary>
        /// 患者编码
        /// </summary>
        public string PatientCode { get; set; }

        /// <summary>
        /// 患者编号
        /// </summary>
        public int PatientId { get; set; }

        /// <summary>
        /// 患者名称
        /// </summary>
        public string PatientName { get; set; }

        /// <summary>
        /// Proposer
        /// </summary>
        public string Proposer { get; set; }

        /// <summary>
        /// 服务时间
        /// </summary>
        public double ServiceTime { get; set; }
    }
}
