using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 挂号类别
    /// </summary>
    [Serializable]
    public class BsRegType : BaseModel
    {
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
    }
}
