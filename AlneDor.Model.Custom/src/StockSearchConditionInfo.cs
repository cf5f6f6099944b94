using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 库存查询条件
    /// </summary>
    [Serializable]
    public class StockSearchConditionInfo : BaseModel
    {
        public int CompId { get; set; }

        public int GroupMainID { get; set; }

        public int HouseId { get; set; }

        public bool IsSearchLimitDate { get; set; }

        public bool IsSearchStoreDate { get; set; }

        public bool IsSearchUnderLineKc { get; set; }

        public bool IsSearchUperLineKc { get; set; }

        public string ItemCode { get; set; }

        public string ItemName { get; set; }

        public DateTime LimitDateBegin { get; set; }

        public DateTime LimitDateEnd { get; set; }

        public int RoomId { get; set; }

        public DateTime StoreDateBegin { get; set; }

        public DateTime StoreDateEnd { get; set; }
    }
}
