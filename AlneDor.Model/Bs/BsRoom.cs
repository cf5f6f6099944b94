using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 诊室
    /// </summary>
    [Serializable]
    public class BsRoom : BaseModel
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
