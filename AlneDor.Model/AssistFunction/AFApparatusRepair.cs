using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 器械维修记录
    /// </summary>
    [Serializable]
    public class AFApparatusRepair : BaseModel
    {
        /// <summary>
        /// 诊所
        /// </summary>
        public int LocationId { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public int SequenceNo { get; set; }

        /// <summary>
        /// 批准时间
        /// </summary>
        public DateTime AuthorizeTime { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 重要程度
        /// </summary>
        public int LsImportanceType { get; set; }

        /// <summary>
        /// 维修时间
        /// </summary>
        public DateTime RepairTime { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 操作员
        /// </summary>
        public int OperId { get; set; }

        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime OperTime { get; set; }
    }
}
