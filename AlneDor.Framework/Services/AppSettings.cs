using System;
using System.Configuration;
using System.IO;

namespace AlneDor.Framework.Services
{
    /// <summary>
    /// 程序配置（app.config 的 appSettings）
    /// </summary>
    public static class AppSettings
    {
        /// <summary>
        /// 主数据库的连接键（connectionStrings 中的名称），默认 AlneDor
        /// </summary>
        public static string ConfigDB_Key
        {
            get { return ConfigurationManager.AppSettings["ConfigDB_Key"] ?? "AlneDor"; }
        }

        /// <summary>
        /// 升级数据库的连接键，未配置时与主数据库相同
        /// </summary>
        public static string ConfigUpdateDB_Key
        {
            get { return ConfigurationManager.AppSettings["ConfigUpdateDB_Key"] ?? ConfigDB_Key; }
        }

        /// <summary>
        /// 配置目录，默认程序目录下的 Config
        /// </summary>
        public static string ConfigPath
        {
            get { return ConfigurationManager.AppSettings["ConfigPath"] ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config"); }
        }

        /// <summary>
        /// 配置文件目录，默认同 ConfigPath
        /// </summary>
        public static string ConfigFilesPath
        {
            get { return ConfigurationManager.AppSettings["ConfigFilesPath"] ?? ConfigPath; }
        }

        /// <summary>
        /// 调试模式
        /// </summary>
        public static bool Debug
        {
            get { return string.Equals(ConfigurationManager.AppSettings["Debug"], "true", StringComparison.OrdinalIgnoreCase); }
        }

        /// <summary>
        /// 是否执行客户端自动更新
        /// </summary>
        public static bool IsRunUpdate
        {
            get { return string.Equals(ConfigurationManager.AppSettings["IsRunUpdate"], "true", StringComparison.OrdinalIgnoreCase); }
        }
    }
}
