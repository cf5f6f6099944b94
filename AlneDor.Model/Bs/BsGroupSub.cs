using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 项目子组
    /// </summary>
    [Serializable]
    public class BsGroupSub : BaseModel
    {
        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int OrderBy { get; set; }
    }
}
