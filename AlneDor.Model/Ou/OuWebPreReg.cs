using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 网上预约挂号
    /// </summary>
    [Serializable]
    public class OuWebPreReg : BaseModel
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 性别
        /// </summary>
        public string Sex { get; set; }

        /// <summary>
        /// 电话
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// 网站用户编码
        /// </summary>
        public string WebUserCode { get; set; }

        /// <summary>
        /// 预约时间
        /// </summary>
        public DateTime PreRegTime { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Comments { get; set; }

        /// <summary>
        /// 状态：0待处理 1已确认 2已处理 3已取消 4已拒绝
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 确认后的挂号ID
        /// </summary>
        public int MzRegId { get; set; }

        /// <summary>
        /// 取消或拒绝的原因
        /// </summary>
        public string CancelReason { get; set; }
    }
}
