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
    }
}
