using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 门诊治疗记录
    /// </summary>
    [Serializable]
    public class OuTreatmentRecord : BaseModel
    {
        /// <summary>
        /// 诊断
        /// </summary>
        public string Diagnosis { get; set; }

        /// <summary>
        /// 医生Lev类型
        /// </summary>
        public int DocLevType { get; set; }

        /// <summary>
        /// 科室编号
        /// </summary>
        public int LocationId { get; set; }

        /// <summary>
        /// 门诊挂号编号
        /// </summary>
        public int MzRegId { get; set; }

        /// <summary>
        /// 操作员编号
        /// </summary>
        public int OperId { get; set; }

        /// <summary>
        /// 操作员时间
        /// </summary>
        public DateTime OperTime { get; set; }

        /// <summary>
        /// 患者编号
        /// </summary>
        public int PatID { get; set; }

        /// <summary>
        /// 治疗
        /// </summary>
        public string Treatment { get; set; }
    }
}
