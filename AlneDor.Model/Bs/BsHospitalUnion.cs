using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 医院联盟
    /// </summary>
    [Serializable]
    public class BsHospitalUnion : BaseModel
    {
        /// <summary>
        /// 管理员
        /// </summary>
        public int AdminId { get; set; }

        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsActive { get; set; }
    }
}
