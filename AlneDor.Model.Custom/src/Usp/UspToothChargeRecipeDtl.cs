using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 口腔收费医嘱明细
    /// </summary>
    [Serializable]
    public class UspToothChargeRecipeDtl : BaseModel
    {
        public double Amount { get; set; }
        public double AmountDiscount { get; set; }
        public double AmountPay { get; set; }
        public double DiscDiag { get; set; }
        public bool IsCharged { get; set; }
        public bool IsDisposal { get; set; }
        public int ItemID { get; set; }
        public string Name { get; set; }
        public string P1 { get; set; }
        public string P2 { get; set; }
        public string P3 { get; set; }
        public string P4 { get; set; }
        public double PriceDiag { get; set; }
        public int RecipeDtlId { get; set; }
        public int RecipeId { get; set; }
        public double Totality { get; set; }
        public string UnitDiag { get; set; }
        public int UnitDiagID { get; set; }
        public string Usage { get; set; }
        public int Xdrpid { get; set; }
    }
}
