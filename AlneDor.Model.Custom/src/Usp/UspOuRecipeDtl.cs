using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 处方明细查询结果（处方明细加项目信息）
    /// </summary>
    [Serializable]
    public class UspOuRecipeDtl : OuRecipeDtl
    {
        public int BatchNo { get; set; }
        public string ChargeRatio { get; set; }
        public int ChargeType { get; set; }
        public string ComboName { get; set; }
        public string ComboPrintName { get; set; }
        public string DosageName { get; set; }
        public string Doses { get; set; }
        public string Dress { get; set; }
        public string DrugFormName { get; set; }
        public string ExecLoc { get; set; }
        public bool IsChecked { get; set; }
        public bool IsDiscounts { get; set; }
        public int ItemInstructionId { get; set; }
        public string Name { get; set; }
        public double OverlayAmount { get; set; }
        public string Phone { get; set; }
        public int PrintCode { get; set; }
        public string ProdCategoryCode { get; set; }
        public string Quantity { get; set; }
        public int RecipeGroupNo { get; set; }
        public int RecipeType { get; set; }
        public string RepType { get; set; }
        public string RepTypeName { get; set; }
        public string RepUserName { get; set; }
        public string RestTime { get; set; }
        public DateTime StartTime { get; set; }
        public decimal TAX { get; set; }
        public int TjItemCodeID { get; set; }
        public int UnitDiagID { get; set; }
        public string VipCardNo { get; set; }
        public int VipDeductionCount { get; set; }
    }
}
