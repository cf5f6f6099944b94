using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房请领单
    /// </summary>
    [Serializable]
    public class RmAppDrug : BaseModel
    {
        public string BillNo { get; set; }

        public int HouseId { get; set; }

        public int OperId { get; set; }

        public DateTime OperTime { get; set; }

        public int RoomId { get; set; }
    }
}
