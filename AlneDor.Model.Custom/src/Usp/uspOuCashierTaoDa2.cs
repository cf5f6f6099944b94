using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 套打票据二
    /// </summary>
    [Serializable]
    public class uspOuCashierTaoDa2 : BaseModel
    {
        public string Doctor { get; set; }
        public string MzRegNo { get; set; }
        public string Nurse { get; set; }
        public string PatientName { get; set; }
        public string Payment { get; set; }
        public DateTime RegTime { get; set; }
        public double ZongJi { get; set; }
    }
}
