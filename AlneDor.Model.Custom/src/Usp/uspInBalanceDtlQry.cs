using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 住院结算明细
    /// </summary>
    [Serializable]
    public class uspInBalanceDtlQry : BaseModel
    {
        public double Amount { get; set; }
        public double AmountFact { get; set; }
        public double AmountPay { get; set; }
        public double AmountSelf { get; set; }
        public double AmountTally { get; set; }
        public double DiscIn { get; set; }
        public bool IsCancel { get; set; }
        public int LsPerform { get; set; }
        public double Totality { get; set; }
    }
}
