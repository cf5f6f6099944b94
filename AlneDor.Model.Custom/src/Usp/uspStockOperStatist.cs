using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 库存操作统计
    /// </summary>
    [Serializable]
    public class uspStockOperStatist : BaseModel
    {
        public int HouseID { get; set; }
        public int ItemId { get; set; }
        public string ItemName { get; set; }
        public double InQuantity { get; set; }
        public double OutQuantity { get; set; }
    }
}
