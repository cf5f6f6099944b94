/*
 * Provides an ICacheLoader whose Load and Refresh each return a new empty dictionary, so callers
 * get no cache entries from it.
 */
using System.Collections.Generic;

namespace AlneDor.Framework.Services.SharedMemory
{
    /// <summary>
    ///  //测试加载数据的
    /// </summary>
    [System.Serializable]
    public class TestCacheLoader : ICacheLoader
    {
        public Dictionary<string, object> Load() {
            return new Dictionary<string, object>();
        }

        public Dictionary<string, IncrementData> Refresh() {
            return new Dictionary<string, IncrementData>();
        }
    }
}
