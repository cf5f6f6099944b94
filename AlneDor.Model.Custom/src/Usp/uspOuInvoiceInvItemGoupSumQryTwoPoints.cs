using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 发票项目分组汇总打印数据
    /// </summary>
    [Serializable]
    public class uspOuInvoiceInvItemGoupSumQryTwoPoints : BaseModel
    {
        public double AmountPay { get; set; }
        public double AmountTally { get; set; }
        public double BackAmout { get; set; }
        public string Beneficiary { get; set; }
        public string BillClass { get; set; }
        public string CapitalAmout { get; set; }
        public double DiscountNum { get; set; }
        public string Doctor { get; set; }
        public double FirstAmount { get; set; }
        public string FirstName { get; set; }
        public double Givenamounthis { get; set; }
        public string InvoNo { get; set; }
        public bool IsVip { get; set; }
        public string MedicalRecordNo { get; set; }
        public string Nurse { get; set; }
        public string PatientName { get; set; }
        public double PreviousArrears { get; set; }
        public double SecondAmount { get; set; }
        public string SecondName { get; set; }
        public double SumAmount { get; set; }
        public string vipCardNo { get; set; }
        public decimal VIPdiscount { get; set; }
        public string VIPLevel { get; set; }
    }
}
