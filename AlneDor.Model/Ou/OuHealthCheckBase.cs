using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 门诊体检基本情况
    /// </summary>
    [Serializable]
    public class OuHealthCheckBase : BaseModel
    {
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
        /// 操作员最后日期
        /// </summary>
        public DateTime OperLastDate { get; set; }

        /// <summary>
        /// 患者编号
        /// </summary>
        public int PatId { get; set; }

        /// <summary>
        /// Symptom编号集合
        /// </summary>
        public string SymptomIds { get; set; }
    }
}
