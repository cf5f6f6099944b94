using System;
using AlneDor.Model;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 单据基本信息
    /// </summary>
    [Serializable]
    public class BillInfoBase : BaseModel
    {
        /// <summary>
        /// 单据
        /// </summary>
        public string BillId { get; set; }

        /// <summary>
        /// ISSIGN
        /// </summary>
        public bool ISSIGN { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }

        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime OperTime { get; set; }

        /// <summary>
        /// SIGNOperId
        /// </summary>
        public int SIGNOperId { get; set; }

        /// <summary>
        /// SIGNTime
        /// </summary>
        public DateTime SIGNTime { get; set; }

        /// <summary>
        /// Stauts
        /// </summary>
        public string Stauts { get; set; }
    }
}
