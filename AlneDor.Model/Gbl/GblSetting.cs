using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 系统设置
    /// </summary>
    [Serializable]
    public class GblSetting : BaseModel
    {
        /// <summary>
        /// 基础表
        /// </summary>
        public string BASETable { get; set; }

        /// <summary>
        /// DescRIBTION
        /// </summary>
        public string DescRIBTION { get; set; }

        /// <summary>
        /// 键
        /// </summary>
        public string KeyNum { get; set; }

        /// <summary>
        /// 修改人
        /// </summary>
        public long ModiOperId { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime ModiTime { get; set; }

        /// <summary>
        /// PIORITY
        /// </summary>
        public long PIORITY { get; set; }

        /// <summary>
        /// 设置值
        /// </summary>
        public string SetValue { get; set; }
    }
}
