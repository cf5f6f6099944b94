using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 城市
    /// </summary>
    [Serializable]
    public class BsAreaRegion : BaseModel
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
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int OrderBy { get; set; }

        /// <summary>
        /// 省份
        /// </summary>
        public int ProvId { get; set; }
    }
}
