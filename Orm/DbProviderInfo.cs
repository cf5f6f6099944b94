using System;
using System.Configuration;

namespace Orm
{
    /// <summary>
    /// 数据库连接信息。按连接键读取时：连接串与提供程序取自 app.config 的 connectionStrings 中同名项，
    /// 上下文类型（BaseDbContext 的子类，可选）取自 appSettings 的 "键.ContextType" 与 "键.ContextAssembly"。
    /// </summary>
    public class DbProviderInfo
    {
        public int CommandTimeout { get; set; }

        public string ConnectionString { get; set; }

        /// <summary>
        /// 上下文类型所在的程序集文件（可选）
        /// </summary>
        public string ContextAssembly { get; set; }

        /// <summary>
        /// 连接键
        /// </summary>
        public string DbContextName { get; set; }

        public string ProviderName { get; set; }

        /// <summary>
        /// 上下文类型全名（可选）
        /// </summary>
        public string ContextType { get; set; }

        public static DbProviderInfo FromConfig(string key)
        {
            ConnectionStringSettings setting = ConfigurationManager.ConnectionStrings[key];
            if (setting == null)
                throw new ConfigurationErrorsException("app.config 的 connectionStrings 中没有连接键 " + key);
            return new DbProviderInfo
            {
                DbContextName = key,
                ConnectionString = setting.ConnectionString,
                ProviderName = setting.ProviderName,
                ContextType = ConfigurationManager.AppSettings[key + ".ContextType"],
                ContextAssembly = ConfigurationManager.AppSettings[key + ".ContextAssembly"]
            };
        }
    }
}
