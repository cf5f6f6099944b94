using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 收费支付信息
    /// </summary>
    [Serializable]
    public class uspPayWayQry : BaseModel
    {
        public string ActualCharge { get; set; }
        public int ArrearsTypeId { get; set; }
        public double BackCharge { get; set; }
        public int ChargeDoctorId { get; set; }
        public double CurrentArrears { get; set; }
        public double CurrentCharge { get; set; }
        public double DiscountCharge { get; set; }
        public string DiscountNum { get; set; }
        public string InvoNo { get; set; }
        public bool IsSave { get; set; }
        public DateTime ModifyTime { get; set; }
        public int PatId { get; set; }
        public double PrevArrears { get; set; }
        public int ScaleID { get; set; }
        public double TotalCharge { get; set; }
    }
}
