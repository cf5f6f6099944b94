using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 门诊体检结果
    /// </summary>
    [Serializable]
    public class OuHealthCheckHit : BaseModel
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
        /// 操作员最后日期
        /// </summary>
        public DateTime OperLastDate { get; set; }

        /// <summary>
        /// 操作员编号
        /// </summary>
        public int Operid { get; set; }

        /// <summary>
        /// 患者编号
        /// </summary>
        public int PatId { get; set; }
    }
}
