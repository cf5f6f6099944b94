using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 消毒记录
    /// </summary>
    [Serializable]
    public class AFDisinfectRecord : BaseModel
    {
        /// <summary>
        /// 诊所
        /// </summary>
        public int LocationId { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public int SequenceNo { get; set; }
    }
}
