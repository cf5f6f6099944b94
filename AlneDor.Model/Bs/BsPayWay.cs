using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 支付方式
    /// </summary>
    [Serializable]
    public class BsPayWay : BaseModel
    {
        /// <summary>
        /// 编码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// 是否不可修改
        /// </summary>
        public bool IsNotModified { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int OrderBy { get; set; }
    }
}
