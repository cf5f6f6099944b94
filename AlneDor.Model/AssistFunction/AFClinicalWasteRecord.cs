using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 医疗废物登记
    /// </summary>
    [Serializable]
    public class AFClinicalWasteRecord : BaseModel
    {
        /// <summary>
        /// 交接日期
        /// </summary>
        public DateTime HandDate { get; set; }

        /// <summary>
        /// 诊所
        /// </summary>
        public int LocationId { get; set; }

        /// <summary>
        /// 操作员
        /// </summary>
        public int OperId { get; set; }

        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime OperTime { get; set; }

        /// <summary>
        /// 记录天
        /// </summary>
        public int RecordDay { get; set; }

        /// <summary>
        /// 记录月
        /// </summary>
        public int RecordMonth { get; set; }
    }
}
