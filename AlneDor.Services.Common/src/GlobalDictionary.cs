using System.Collections.Generic;

namespace AlneDor.Framework.Common
{
    /// <summary>
    /// 服务端全局字典
    /// </summary>
    public static class GlobalDictionary
    {
        /// <summary>
        /// 业务加锁：键为加锁的记录，值为加锁的用户
        /// </summary>
        public static Dictionary<string, string> LockDict { get; set; }
    }
}
