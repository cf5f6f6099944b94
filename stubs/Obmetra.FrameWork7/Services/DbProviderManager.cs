// 代替外部框架 Obmetra.FrameWork7 的数据库登记：连接键即配置文件 connectionStrings 中的名称（providerName 决定驱动）。
using System;
using System.Collections.Generic;
using System.Configuration;
using Obmetra.FrameWork7.Services.ORM;

namespace Obmetra.FrameWork7.Services
{
    /// <summary>
    /// 按连接键创建数据库访问入口
    /// </summary>
    public static class DbProviderManager
    {
        static Dictionary<string, ConnectionStringSettings> settings;

        /// <summary>
        /// 读入配置文件中的连接
        /// </summary>
        public static void Load()
        {
            Dictionary<string, ConnectionStringSettings> loaded = new Dictionary<string, ConnectionStringSettings>(StringComparer.OrdinalIgnoreCase);
            foreach (ConnectionStringSettings setting in ConfigurationManager.ConnectionStrings)
                loaded[setting.Name] = setting;
            settings = loaded;
        }

        /// <summary>
        /// 连接键对应的连接串，没有时为 null
        /// </summary>
        public static string GetConnectionString(string dbKey)
        {
            ConnectionStringSettings setting = Find(dbKey);
            return setting == null ? null : setting.ConnectionString;
        }

        /// <summary>
        /// 连接键对应的数据库访问入口
        /// </summary>
        public static IDbProvider GetDbProvider(string dbKey)
        {
            ConnectionStringSettings setting = Find(dbKey);
            if (setting == null)
                throw new ConfigurationErrorsException("没有名为 " + dbKey + " 的数据库连接");
            return new DbProvider(setting.ProviderName, setting.ConnectionString);
        }

        static ConnectionStringSettings Find(string dbKey)
        {
            if (settings == null)
                Load();
            ConnectionStringSettings setting;
            return dbKey != null && settings.TryGetValue(dbKey, out setting) ? setting : null;
        }
    }
}
