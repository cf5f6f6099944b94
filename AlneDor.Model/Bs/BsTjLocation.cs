using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 体检科室
    /// </summary>
    [Serializable]
    public class BsTjLocation : BaseModel
    {
        /// <summary>
        /// 指引提示
        /// </summary>
        public string GuideTips { get; set; }

        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// IsAutoSummary
        /// </summary>
        public bool IsAutoSummary { get; set; }

        /// <summary>
        /// IsTrueOrFalse
        /// </summary>
        public string IsTrueOrFalse { get; set; }

        /// <summary>
        /// 诊所类型
        /// </summary>
        public int LocationType { get; set; }

        /// <summary>
        /// 修改人
        /// </summary>
        public int ModiOperId { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime ModiTime { get; set; }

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
