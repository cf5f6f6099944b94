using System;

namespace Config
{
    public sealed class CacheObject<T>
    {
        /// <summary>
        /// 缓存Key
        /// </summary>
        public string CasheKey { get; set; }

        /// <summary>
        /// 缓存数据
        /// </summary>
        public T CacheData { get; set; }

        /// <summary>
        /// 缓存小效期
        /// </summary>
        public DateTime DeclineTime { get; set; }

        /// <summary>
        /// 缓存失效时间
        /// </summary>
        public DateTime DisabledTime { get; set; }

        /// <summary>
        /// Both times are fixed at creation: fresh for 3 minutes, then stale until 10 minutes, then
        /// expired.
        /// </summary>
        public CacheObject()
        {
            DeclineTime = DateTime.Now.AddMinutes(3); //小效期3分钟
            DisabledTime = DateTime.Now.AddMinutes(10);//失效时间10分钟
        }
    }
}
