using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 门诊生命体征
    /// </summary>
    [Serializable]
    public class OuVitalSigns : BaseModel
    {
        /// <summary>
        /// BMI
        /// </summary>
        public double BMI { get; set; }

        /// <summary>
        /// 身高
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// 修改操作员编号
        /// </summary>
        public int ModifiedOperId { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime ModifiedTime { get; set; }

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
        public int PatId { get; set; }

        /// <summary>
        /// 体重
        /// </summary>
        public double Weight { get; set; }
    }
}
