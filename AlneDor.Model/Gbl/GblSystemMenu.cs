using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 系统菜单
    /// </summary>
    [Serializable]
    public class GblSystemMenu : BaseModel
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
    }
}
