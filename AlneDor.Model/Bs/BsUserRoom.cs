using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 用户诊室
    /// </summary>
    [Serializable]
    public class BsUserRoom : BaseModel
    {
        /// <summary>
        /// 操作员
        /// </summary>
        public int OperId { get; set; }

        /// <summary>
        /// 诊室
        /// </summary>
        public int RoomId { get; set; }
    }
}
