using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 会员充值项目
    /// </summary>
    [Serializable]
    public class VipChargeItem : BaseModel
    {
        public int ItemId { get; set; }

        public string ItemName { get; set; }

        public int TotalCount { get; set; }

        public int VccID { get; set; }

        public int VipLevelID { get; set; }

        public bool IsDiscount { get; set; }

        public double DiscountPrice { get; set; }

        public double Price { get; set; }

        public double VIPPrice { get; set; }
    }
}
