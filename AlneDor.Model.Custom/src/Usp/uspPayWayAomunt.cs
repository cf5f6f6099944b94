using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 支付方式金额
    /// </summary>
    [Serializable]
    public class uspPayWayAomunt : BaseModel
    {
        public int ItemCatID { get; set; }
        public double PayWayAmount { get; set; }
        public string PayWayName { get; set; }
    }
}
