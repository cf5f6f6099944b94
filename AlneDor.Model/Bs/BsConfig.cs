using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 系统配置
    /// </summary>
    [Serializable]
    public class BsConfig : BaseModel
    {
        /// <summary>
        /// 类型
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// 值
        /// </summary>
        public string Value { get; set; }
    }
}
