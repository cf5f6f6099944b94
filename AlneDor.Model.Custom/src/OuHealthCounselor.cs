using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 健康顾问预约
    /// </summary>
    [Serializable]
    public class OuHealthCounselor : BaseModel
    {
        /// <summary>
        /// 预约结束时间
        /// </summary>
        public DateTime AboutEndTime { get; set; }

        /// <summary>
        /// 预约开始时间
        /// </summary>
        public DateTime AboutStartTime { get; set; }

        /// <summary>
        /// 预约时间
        /// </summary>
        public DateTime AboutTime { get; set; }

        /// <summary>
        /// 顾问编号
        /// </summary>
        public int AdviserId { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        public string CardNo { get; set; }

        /// <summary>
        /// 内容
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// 科室编号
        /// </summary>
        public int LocationId { get; set; }

        /// <summary>
        /// 操作员
        /// </summary>
        public string Operator { get; set; }

        /// <summary>
        /// 操作员编号
        /// </summary>
        public int OperatorId { get; set; }

        /// <summary>
        /// Operion时间
        /// </summary>
        public DateTime OperionTime { get; set; }
    }
}
