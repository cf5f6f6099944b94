using System;
using System.Collections.Generic;
using Cache;
using Xunit;

namespace AlneDor.Tests.Parts
{
    /// <summary>
    /// 对本机 memcached（config/Config.Cache.xml）。缓存的收发超时只有 500 毫秒，所以不与其他测试并行
    /// </summary>
    [Collection("Memcached")]
    public class CacheTests
    {
        [Fact]
        public void SetGetDeleteAgainstMemcached()
        {
            var cache = new CachedProxy();
            string key = "test-" + Guid.NewGuid().ToString("N");
            var big = new List<string>();
            for (int i = 0; i < 3000; i++) big.Add("row " + i);

            Assert.True(cache.Set(key, big));
            Assert.True(cache.Exists(key));
            Assert.Equal(big, cache.Get<List<string>>(key));

            cache[key] = "small";
            Assert.Equal("small", cache[key]);
            Assert.True(cache.Delete(key));
            Assert.False(cache.Exists(key));
            Assert.Null(cache.Get(key));
        }

        [Fact]
        public void LargeValueIsStoredWhole()
        {
            var cache = new CachedProxy();
            string key = "test-" + Guid.NewGuid().ToString("N");
            var photo = new byte[600000];
            new Random(1).NextBytes(photo);

            Assert.True(cache.Set(key, photo));
            Assert.Equal(photo, cache.Get<byte[]>(key));
            cache.Delete(key);
        }

        [Fact]
        public void EmptyKeyIsRefused()
        {
            Assert.Throws<Exception>(() => new CachedProxy().Delete(" "));
        }
    }

    [CollectionDefinition("Memcached", DisableParallelization = true)]
    public class MemcachedCollection
    {
    }
}
