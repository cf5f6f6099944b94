using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 病人账户
    /// </summary>
    [Serializable]
    public class AccountInfo : BaseModel
    {
        /// <summary>
        /// 余额
        /// </summary>
        public double Balance { get; set; }

        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// LastDate
        /// </summary>
        public DateTime LastDate { get; set; }

        /// <summary>
        /// 病人
        /// </summary>
        public int PatID { get; set; }

        /// <summary>
        /// PatYibaoType
        /// </summary>
        public int PatYibaoType { get; set; }

        /// <summary>
        /// PayBalance
        /// </summary>
        public double PayBalance { get; set; }
    }
}
