using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 门诊病历
    /// </summary>
    [Serializable]
    public class OuMedicalRecord : BaseModel
    {
        /// <summary>
        /// 主Inform
        /// </summary>
        public string MainInform { get; set; }

        /// <summary>
        /// 门诊挂号编号
        /// </summary>
        public int MzRegId { get; set; }

        /// <summary>
        /// Onset日期
        /// </summary>
        public DateTime OnsetDate { get; set; }

        /// <summary>
        /// Pathography
        /// </summary>
        public string Pathography { get; set; }

        /// <summary>
        /// PhysicalExam
        /// </summary>
        public string PhysicalExam { get; set; }

        /// <summary>
        /// 治疗建议
        /// </summary>
        public string TreatmentAdvise { get; set; }
    }
}
