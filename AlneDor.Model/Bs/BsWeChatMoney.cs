using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 微信收款
    /// </summary>
    [Serializable]
    public class BsWeChatMoney : BaseModel
    {
        /// <summary>
        /// 医生
        /// </summary>
        public int DoctorId { get; set; }

        /// <summary>
        /// Loctionid
        /// </summary>
        public int Loctionid { get; set; }

        /// <summary>
        /// 金额
        /// </summary>
        public double Money { get; set; }

        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime Opertime { get; set; }
    }
}
