using System;

namespace AlneDor.Framework.Services
{
    /// <summary>
    /// 缓存的刷新记录（存于缓存 SYS_REFRESH）
    /// </summary>
    [Serializable]
    public class RefreshEntity
    {
        public string Key { get; set; }

        /// <summary>
        /// 最后刷新时间
        /// </summary>
        public DateTime LastTime { get; set; }
    }
}
