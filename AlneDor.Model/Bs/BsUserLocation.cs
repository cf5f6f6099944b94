using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 用户诊所
    /// </summary>
    [Serializable]
    public class BsUserLocation : BaseModel
    {
        /// <summary>
        /// 图标序号
        /// </summary>
        public int IconIndex { get; set; }

        /// <summary>
        /// 诊所
        /// </summary>
        public int LocationId { get; set; }

        /// <summary>
        /// 操作员
        /// </summary>
        public int OperId { get; set; }
    }
}
