using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 区县
    /// </summary>
    [Serializable]
    public class BsArea : BaseModel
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
        /// 邮政编码
        /// </summary>
        public string PostCode { get; set; }

        /// <summary>
        /// 城市
        /// </summary>
        public int RegionId { get; set; }
    }
}
