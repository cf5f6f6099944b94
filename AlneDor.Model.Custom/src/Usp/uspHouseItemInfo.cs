using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 物品库存临时信息
    /// </summary>
    [Serializable]
    public class uspHouseItemInfo : BaseModel
    {
        public string BarCode { get; set; }
        public DateTime Date { get; set; }
        public int GroupId { get; set; }
        public int InBatchId { get; set; }
        public string InBatchNo { get; set; }
        public bool IsOnlyForSys { get; set; }
        public string ItemCode { get; set; }
        public int ItemId { get; set; }
        public string ItemName { get; set; }
        public string ManuName { get; set; }
        public string PNo { get; set; }
        public double RetailPrice { get; set; }
        public string Spec { get; set; }
        public double StockNum { get; set; }
        public double StockPrice { get; set; }
        public int UnitId { get; set; }
        public string UnitName { get; set; }
    }
}
