using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 医保结算结果
    /// </summary>
    [Serializable]
    public class uspReadInInvoiceResultQry : BaseModel
    {
        public double SBZFJE { get; set; }
        public string ZYZJE { get; set; }
    }
}
