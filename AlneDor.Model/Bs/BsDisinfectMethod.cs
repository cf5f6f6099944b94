using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 消毒方法
    /// </summary>
    [Serializable]
    public class BsDisinfectMethod : BaseModel
    {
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
