using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 结算单
    /// </summary>
    [Serializable]
    public class uspSettlementBill : BaseModel
    {
        public double AccountAmount { get; set; }
        public int InvoID { get; set; }
        public string PayWayAmount { get; set; }
        public string PayWayName { get; set; }
    }
}
