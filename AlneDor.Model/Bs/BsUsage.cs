using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 用法
    /// </summary>
    [Serializable]
    public class BsUsage : BaseModel
    {
        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// IsMzDrop
        /// </summary>
        public bool IsMzDrop { get; set; }

        /// <summary>
        /// IsMzReject
        /// </summary>
        public bool IsMzReject { get; set; }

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
