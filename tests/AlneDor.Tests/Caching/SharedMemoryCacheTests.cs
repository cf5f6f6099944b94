using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AlneDor.Framework.Services;
using AlneDor.Framework.Services.SharedMemory;
using AlneDor.Model;
using AlneDor.SharedMemoryCache;
using Xunit;

namespace AlneDor.Tests.Caching
{
    /// <summary>
    /// 共享内存缓存（061）：服务端按 loaders.xml 登记 034 的 DefaultLoader，从库加载基础数据放入命名内存映射，客户端按 key 读取；
    /// 刷新按通知目录的文件或指定的 key 重读。Mono 下命名映射只在本进程内可见，所以服务端与客户端在同一进程。
    /// </summary>
    public class SharedMemoryCacheTests
    {
        static readonly DBServiceBase db = new DBServiceBase(AppSettings.ConfigDB_Key);

        static CacheServer StartServer()
        {
            Directory.CreateDirectory(AppSettings.ConfigPath);
            File.WriteAllText(Path.Combine(AppSettings.ConfigPath, "loaders.xml"),
                "<ArrayOfTypeMap><TypeMap><MapToType>TestCacheLoader.DefaultLoader, TestCacheLoader</MapToType></TypeMap></ArrayOfTypeMap>");
            CacheServer server = CacheServer.Instance;
            server.Register();
            server.Load();
            return server;
        }

        static BsUnit AddUnit()
        {
            var unit = new BsUnit { Name = "盒" + Guid.NewGuid().ToString("N"), IsActive = true };
            db.Add(unit);
            return unit;
        }

        static void Rename(BsUnit unit)
        {
            unit.Name = "瓶" + Guid.NewGuid().ToString("N");
            db.DataRepository.Update(unit);
        }

        static bool Cached(string name)
        {
            for (int i = 0; i < 100; i++)
            {
                List<BsUnit> units = new CacheClient().Get<List<BsUnit>>("model_bsunit");
                // 刷新线程先写单位、后记刷新表：两样都有才算载入
                List<RefreshEntity> refreshed = new CacheClient().Get<List<RefreshEntity>>("SYS_REFRESH");
                if (units != null && units.Any(u => u.Name == name) && refreshed != null && refreshed.Any(r => r.Key == "model_bsunit"))
                    return true;
                Thread.Sleep(100);
            }
            return false;
        }

        [Fact]
        public void ServerLoadsBaseDataForClientsAndRefreshFollowsNotifications()
        {
            BsUnit unit = AddUnit();
            CacheServer server = StartServer();

            Assert.Contains(new CacheClient().Get<List<BsUnit>>("model_bsunit"), u => u.Name == unit.Name);

            Rename(unit);
            File.WriteAllText(Path.Combine(CacheHelper.NotifyPath, Guid.NewGuid().ToString("N") + ".txt"), "BsUnit");
            server.Refresh();
            Assert.True(Cached(unit.Name));
            Assert.Contains(new CacheClient().Get<List<RefreshEntity>>("SYS_REFRESH"), r => r.Key == "model_bsunit");
        }

        /// <summary>
        /// 第一次刷新时出错（如数据库断开）的加载器
        /// </summary>
        class FailingOnceLoader : ICacheLoader
        {
            public int Refreshes;
            public Dictionary<string, object> Load() { return null; }
            public Dictionary<string, object> Refresh()
            {
                if (Interlocked.Increment(ref Refreshes) == 1) throw new InvalidOperationException("数据库断开");
                return null;
            }
            public bool Has(string key) { return false; }
            public object RefreshOne(string key) { return null; }
        }

        [Fact]
        public void RefreshThreadOutlivesAFailedCycle()
        {
            CacheServer server = StartServer();
            var loader = new FailingOnceLoader();
            server.Loaders.Add(loader);
            try
            {
                // 刷新线程每进程只启动一次（已启动时 Refresh 不再启动），每 30 秒一轮：出错的一轮之后，下一轮照常刷新
                server.Refresh();
                for (int i = 0; i < 900 && loader.Refreshes < 2; i++) Thread.Sleep(100);
                Assert.True(loader.Refreshes >= 2);
            }
            finally
            {
                server.Loaders.Remove(loader);
            }
        }

        [Fact]
        public void OneKeyIsReloadedOnRequest()
        {
            CacheServer server = StartServer();
            BsUnit unit = AddUnit();

            server.Refresh("model_bsunit");
            server.Refresh("model_nosuch");

            Assert.Contains(new CacheClient().Get<List<BsUnit>>("model_bsunit"), u => u.Name == unit.Name);
            Assert.Null(new CacheClient().Get("model_nosuch"));
        }

        [Fact]
        public void KeyStaysUsableAfterAFailedSet()
        {
            string key = "twice_" + Guid.NewGuid().ToString("N");
            CacheServer.Instance.Set(key, 1);
            Assert.ThrowsAny<Exception>(() => new CacheClient().Set(key, 2));

            Assert.True(Task.Run(() => new CacheClient().Get(key)).Wait(5000));
            CacheServer.Instance.Remove(key);
        }

        [Fact]
        public void KeysAndDataAreChecked()
        {
            var client = new CacheClient();
            Assert.Null(client.Get<List<BsUnit>>("never_set"));
            Assert.Throws<ArgumentException>(() => client.Get(" "));
            Assert.Throws<ArgumentException>(() => client.Get(new string('k', 101)));
            Assert.Throws<ArgumentNullException>(() => CacheServer.Instance.Set("empty", null));
        }
    }
}
