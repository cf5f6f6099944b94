using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房出库记录
    /// </summary>
    [Serializable]
    public class StoreHouOutLog : BaseModel
    {
        public string DeliverNum { get; set; }

        public string DetailTableName { get; set; }

        public int DoseFormNum { get; set; }

        public string EvidenceInfo { get; set; }

        public DateTime HappenTime { get; set; }

        public int ItemDetailsID { get; set; }

        public int ItemID { get; set; }

        public string Memo { get; set; }

        public int OperID { get; set; }

        public int OperLocId { get; set; }

        public DateTime OperTime { get; set; }

        public string OperType { get; set; }

        public double RetailPrice { get; set; }

        public double StockPrice { get; set; }

        public int UnitID { get; set; }

        public double HappenNum { get; set; }

        public int? InBatchID { get; set; }

        public double StockPriceIn { get; set; }

        public int StoreHouOutID1 { get; set; }

        public int? StoreHouOutNumID2 { get; set; }
    }
}
