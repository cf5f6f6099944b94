using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 体检项目分类
    /// </summary>
    [Serializable]
    public class BsTjItemClass : BaseModel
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
