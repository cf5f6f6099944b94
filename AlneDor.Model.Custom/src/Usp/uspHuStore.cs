using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 库存统计
    /// </summary>
    [Serializable]
    public class uspHuStore : BaseModel
    {
        public int HouseId { get; set; }
        public int ItemId { get; set; }
        public string ItemName { get; set; }
        public string BillNo { get; set; }
        public DateTime HappenTime { get; set; }
        public double Quantity { get; set; }
        public double Amount { get; set; }
    }
}
