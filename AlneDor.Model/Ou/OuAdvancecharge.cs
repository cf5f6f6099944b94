using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 门诊预交金
    /// </summary>
    [Serializable]
    public class OuAdvancecharge : BaseModel
    {
        /// <summary>
        /// 最后实付金额
        /// </summary>
        public double LastPayMoney { get; set; }
    }
}
