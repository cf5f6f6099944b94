using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 挂号费用查询结果
    /// </summary>
    [Serializable]
    public class uspBsRegPatAmountQry : BaseModel
    {
        public double DiagnoFee { get; set; }
        public double OtherFee1 { get; set; }
        public double OtherFee2 { get; set; }
        public int PatTypeID { get; set; }
        public double RegFee { get; set; }
        public int RegTypeID { get; set; }
        public double TotalDiagnoFee { get; set; }
    }
}
