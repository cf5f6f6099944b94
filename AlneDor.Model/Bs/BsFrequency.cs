using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 频次
    /// </summary>
    [Serializable]
    public class BsFrequency : BaseModel
    {
        /// <summary>
        /// 天数
        /// </summary>
        public int Days { get; set; }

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
        /// 次数
        /// </summary>
        public double Times { get; set; }
    }
}
