using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 病历
    /// </summary>
    [Serializable]
    public class InEMR : BaseModel
    {
        /// <summary>
        /// 审核操作员编号
        /// </summary>
        public int AuthOperId { get; set; }

        /// <summary>
        /// 审核操作员时间
        /// </summary>
        public DateTime AuthOperTime { get; set; }

        /// <summary>
        /// 目录编号
        /// </summary>
        public int CatalogId { get; set; }

        /// <summary>
        /// 内容
        /// </summary>
        public byte[] Content { get; set; }

        /// <summary>
        /// Hosp编号
        /// </summary>
        public int HospId { get; set; }

        /// <summary>
        /// 是否审核
        /// </summary>
        public bool IsAuth { get; set; }

        /// <summary>
        /// 科室编号
        /// </summary>
        public int LocationId { get; set; }

        /// <summary>
        /// 操作员编号
        /// </summary>
        public int OperId { get; set; }

        /// <summary>
        /// 操作员时间
        /// </summary>
        public DateTime OperTime { get; set; }

        /// <summary>
        /// Realease时间
        /// </summary>
        public DateTime RealeaseTime { get; set; }
    }
}
