using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 门诊充值打印
    /// </summary>
    [Serializable]
    public class PrintOuRecharge : BaseModel
    {
        public double Amount { get; set; }

        public double Balance { get; set; }

        public string CardNo { get; set; }

        public double GiveAmount { get; set; }

        public string HospitalName { get; set; }

        public DateTime OperTime { get; set; }

        public int PatID { get; set; }

        public string PatientName { get; set; }

        public DateTime PrintTime { get; set; }

        public string RechargeType { get; set; }
    }
}
