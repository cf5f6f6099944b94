using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 公费限额
    /// </summary>
    [Serializable]
    public class BsGfxe : BaseModel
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
