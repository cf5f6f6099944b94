using System;
using System.Collections.Generic;

namespace AlneDor.Model
{
    /// <summary>
    /// 会员结算充值
    /// </summary>
    [Serializable]
    public class VipReckoningCharge : BaseModel
    {
        public int BsItemId { get; set; }

        public string CaseNo { get; set; }

        public DateTime ChargeTime { get; set; }

        public int ComboId { get; set; }

        public string Comments { get; set; }

        public int ConsumeCount { get; set; }

        public bool IsActive { get; set; }

        public bool IsDiscount { get; set; }

        public int ItemId { get; set; }

        public int ItemID
        {
            get { return ItemId; }
            set { ItemId = value; }
        }

        public string ItemName { get; set; }

        public string ItemsContant { get; set; }

        public DateTime LastChargeTime { get; set; }

        public int PatID { get; set; }

        public int PatientClass { get; set; }

        public int RechargeType { get; set; }

        public int Status { get; set; }

        public int TotalCount { get; set; }

        public int TypeID { get; set; }

        public int VipCardID { get; set; }

        public int VipID { get; set; }

        public int VipLevelID { get; set; }

        public double Balance { get; set; }

        public int CurrentAddCount { get; set; }

        public double DiscountPrice { get; set; }

        public double HandleAmount1 { get; set; }

        public double HandleAmount2 { get; set; }

        public double Price { get; set; }

        public List<OuInvoiceDtl> LstVipReckoningChargeDtl { get; set; }
    }
}
