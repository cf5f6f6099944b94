using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using AlneDor.Framework.Services;
using Config;
using Xunit;

namespace AlneDor.Tests.Caching
{
    /// <summary>
    /// 配置读取（004 Configer）：配置存于 MariaDB 的 ORM.SCB_CONFIG（020 ConfigContext 映射），经 ConfigDB_Key 的持久化服务读取
    /// </summary>
    public class ConfigerTests
    {
        public class PrintSetting
        {
            public string Printer { get; set; }
            public int Copies { get; set; }
        }

        static readonly IDataPersist store = ServiceTaker.GetService<IDataPersist>(AppSettings.ConfigDB_Key);
        static readonly IJsonSerializer serializer = ServiceTaker.GetService<IJsonSerializer>();

        static ConfigEntity Store(string key, string owner, string name, string printer, int copies)
        {
            var row = new ConfigEntity
            {
                ConfigKey = key,
                Owner = owner,
                ConfigName = name,
                GropName = "打印",
                TypeName = typeof(PrintSetting).FullName,
                ConfigData = serializer.Serialize(new PrintSetting { Printer = printer, Copies = copies })
            };
            store.Add(row);
            return row;
        }

        static void Change(ConfigEntity row, string printer)
        {
            row.ConfigData = serializer.Serialize(new PrintSetting { Printer = printer, Copies = 1 });
            store.Update(row);
        }

        /// <summary>
        /// 把缓存项的小效期与失效时间拨到离现在若干分钟
        /// </summary>
        static void Age(string key, int declineMinutes, int disabledMinutes)
        {
            var cache = (List<CacheObject<ConfigEntity>>)typeof(Configer).GetField("configItemList", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            CacheObject<ConfigEntity> item = cache.First(c => c.CasheKey == key);
            item.DeclineTime = DateTime.Now.AddMinutes(declineMinutes);
            item.DisabledTime = DateTime.Now.AddMinutes(disabledMinutes);
        }

        [Fact]
        public void ReadsSettingsStoredInScbConfig()
        {
            string id = Guid.NewGuid().ToString("N");
            Store("print." + id + ".a", "owner." + id, "name." + id + ".a", "前台", 2);
            Store("print." + id + ".b", "owner." + id, "name." + id + ".b", "药房", 3);
            IConfiger configer = ServiceTaker.GetService<IConfiger>();

            Assert.Equal("前台", configer.Get<PrintSetting>("print." + id + ".a").Printer);
            Assert.Equal(new[] { "前台", "药房" }, configer.GetMulti<PrintSetting>("owner." + id).Select(s => s.Printer).OrderBy(p => p));
            Assert.Equal(3, configer.GetFirst<PrintSetting>("name." + id + ".b").Copies);
            ISqlHelper helper = store.SqlHelper;
            helper.AddParameter(":k", "print." + id + ".b");
            Assert.Equal("打印", helper.ExecuteDataTable("select GROPNAME from ORM.SCB_CONFIG where CONFIGKEY = :k", helper.Parameters).Rows[0][0]);
        }

        [Fact]
        public void CachedEntryIsServedFreshReloadedBehindWhenStaleAndReadAgainWhenExpired()
        {
            string key = "print." + Guid.NewGuid().ToString("N");
            ConfigEntity row = Store(key, "owner", "name", "一", 1);
            IConfiger configer = ServiceTaker.GetService<IConfiger>();
            Assert.Equal("一", configer.Get<PrintSetting>(key).Printer);

            // 3 分钟内：用缓存，不读库
            Change(row, "二");
            Assert.Equal("一", configer.Get<PrintSetting>(key).Printer);

            // 过了小效期未失效：先返回缓存，另一线程重读
            Age(key, -1, 5);
            Assert.Equal("一", configer.Get<PrintSetting>(key).Printer);
            string printer = null;
            for (int i = 0; i < 50 && printer != "二"; i++)
            {
                Thread.Sleep(100);
                printer = configer.Get<PrintSetting>(key).Printer;
            }
            Assert.Equal("二", printer);

            // 已失效：当即读库
            Change(row, "三");
            Age(key, -11, -1);
            Assert.Equal("三", configer.Get<PrintSetting>(key).Printer);
        }

        [Fact]
        public void MissingKeyGivesNull()
        {
            Assert.Null(ServiceTaker.GetService<IConfiger>().Get<PrintSetting>("missing." + Guid.NewGuid().ToString("N")));
        }
    }
}
