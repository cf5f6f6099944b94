using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 用户药房
    /// </summary>
    [Serializable]
    public class BsUserHouse : BaseModel
    {
        /// <summary>
        /// 药房
        /// </summary>
        public int HouseId { get; set; }

        /// <summary>
        /// 操作员
        /// </summary>
        public int OperId { get; set; }
    }
}
