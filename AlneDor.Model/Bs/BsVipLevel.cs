using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 会员级别
    /// </summary>
    [Serializable]
    public class BsVipLevel : BaseModel
    {
        /// <summary>
        /// 折扣
        /// </summary>
        public decimal Discount { get; set; }

        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// 是否会员价格
        /// </summary>
        public bool IsVIPPrice { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 会员类型
        /// </summary>
        public int VipTypeID { get; set; }
    }
}
