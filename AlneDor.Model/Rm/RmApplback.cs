using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房申请退药单
    /// </summary>
    [Serializable]
    public class RmApplback : BaseModel
    {
        public int HouseId { get; set; }

        public int OperId { get; set; }

        public DateTime OperTime { get; set; }

        public int RoomId { get; set; }
    }
}
