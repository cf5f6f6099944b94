using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 申领记录
    /// </summary>
    [Serializable]
    public class uspApplyRecord : BaseModel
    {
        public int ApplyNum { get; set; }
        public double BuyInPrice { get; set; }
        public double RetailPrice { get; set; }
    }
}
