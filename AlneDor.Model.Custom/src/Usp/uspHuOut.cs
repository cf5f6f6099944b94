using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 出库统计
    /// </summary>
    [Serializable]
    public class uspHuOut : BaseModel
    {
        public int HouseID { get; set; }
        public int ItemId { get; set; }
        public string ItemName { get; set; }
        public string BillNo { get; set; }
        public DateTime HappenTime { get; set; }
        public double Quantity { get; set; }
        public double Amount { get; set; }
    }
}
