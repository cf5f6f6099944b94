using System;

namespace AlneDor.Model.Custom.UspModel.Ou
{
    /// <summary>
    /// 门诊收费票据打印信息
    /// </summary>
    [Serializable]
    public class uspOuCashierInfo : BaseModel
    {
        public string Bai { get; set; }
        public double CheckCost { get; set; }
        public double CureCost { get; set; }
        public string Day { get; set; }
        public double ExaminationFee { get; set; }
        public string Fen { get; set; }
        public double HerbalMedicineCost { get; set; }
        public string Jiao { get; set; }
        public double MedicineCost { get; set; }
        public string Month { get; set; }
        public double OtherCost { get; set; }
        public string PatName { get; set; }
        public string PayWay { get; set; }
        public string Qian { get; set; }
        public string SerialNumber { get; set; }
        public string Shi { get; set; }
        public double SurveyorFee { get; set; }
        public string TollCollector { get; set; }
        public string TotalMoney { get; set; }
        public string Year { get; set; }
        public string Yuan { get; set; }
    }
}
