using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 挂号时段
    /// </summary>
    [Serializable]
    public class BsRegTimeSpan : BaseModel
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
