using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 门诊发票明细查询结果
    /// </summary>
    [Serializable]
    public class uspOuInvoiceDtlQry : BaseModel
    {
        public string Age { get; set; }
        public double Amount { get; set; }
        public double AmountPay { get; set; }
        public string Code { get; set; }
        public string CookType { get; set; }
        public string CookType1 { get; set; }
        public double DiscDiag { get; set; }
        public int DoctorId { get; set; }
        public string DoctorName { get; set; }
        public int FeeHsId { get; set; }
        public string FeeName { get; set; }
        public string FeeType { get; set; }
        public int GroupNum { get; set; }
        public DateTime InputTime { get; set; }
        public int InvoId { get; set; }
        public bool IsCancel { get; set; }
        public bool IsVerify { get; set; }
        /// <summary>
        /// 病人是否隐私病人（不能看隐私病人的操作员不列出）
        /// </summary>
        public bool IsHideIllness { get; set; }
        public int ItemId { get; set; }
        public string Memo { get; set; }
        public string Memo1 { get; set; }
        public string Name { get; set; }
        public string Name1 { get; set; }
        public string PatName { get; set; }
        public string Phone { get; set; }
        public double Price { get; set; }
        public int RecipeId { get; set; }
        public int RecipeItemId { get; set; }
        public string RecipeNum { get; set; }
        public string Sex { get; set; }
        public string Spec { get; set; }
        public int TjLocationID { get; set; }
        public double Totality { get; set; }
        public double Totality1 { get; set; }
        public string UnitDiagName { get; set; }
        public string UnitTakeName { get; set; }
        public string UnitTakeName1 { get; set; }
    }
}
