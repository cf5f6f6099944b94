using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 发票项目分组汇总
    /// </summary>
    [Serializable]
    public class uspOuInvoiceInvItemGoupSumQry : BaseModel
    {
        public double Amount { get; set; }
        public double AmountFact { get; set; }
        public double AmountJZ { get; set; }
        public double AmountPay { get; set; }
        public double AmountSelf { get; set; }
        public double AmountTally { get; set; }
        public double AmountZF { get; set; }
        public int InvItemId { get; set; }
        public string Name { get; set; }
    }
}
