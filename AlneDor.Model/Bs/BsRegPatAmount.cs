using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 挂号病人类型费用
    /// </summary>
    [Serializable]
    public class BsRegPatAmount : BaseModel
    {
        /// <summary>
        /// 诊疗费用
        /// </summary>
        public double DiagnoFee { get; set; }

        /// <summary>
        /// OtherFee1
        /// </summary>
        public double OtherFee1 { get; set; }

        /// <summary>
        /// OtherFee2
        /// </summary>
        public double OtherFee2 { get; set; }

        /// <summary>
        /// 病人类型
        /// </summary>
        public int PatTypeID { get; set; }

        /// <summary>
        /// 挂号费用
        /// </summary>
        public double RegFee { get; set; }

        /// <summary>
        /// 挂号类型
        /// </summary>
        public int RegTypeID { get; set; }
    }
}
