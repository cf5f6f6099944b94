using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 套打票据四
    /// </summary>
    [Serializable]
    public class uspOuCashierTaoDa4 : BaseModel
    {
        public int Age { get; set; }
        public double Amount { get; set; }
        public string BiillNo { get; set; }
        public string ClinicName { get; set; }
        public string Doctor { get; set; }
        public DateTime InvoTime { get; set; }
        public string Nurse { get; set; }
        public string Oper { get; set; }
        public string PatName { get; set; }
        public string PayWay { get; set; }
        public string Phone { get; set; }
        public string Sex { get; set; }
    }
}
