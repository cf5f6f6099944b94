using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 健康管理广告患者信息
    /// </summary>
    [Serializable]
    public class HmAdPatInfo : BaseModel
    {
        /// <summary>
        /// 最后操作员日期
        /// </summary>
        public DateTime LastOperDate { get; set; }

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
        /// 患者编号
        /// </summary>
        public int PatId { get; set; }
    }
}
