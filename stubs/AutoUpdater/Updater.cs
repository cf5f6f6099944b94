// 代替外部自动更新客户端 AutoUpdater：这里没有更新服务器，检查更新时不做任何事。
namespace AutoUpdater
{
    /// <summary>
    /// 自动更新
    /// </summary>
    public static class Updater
    {
        /// <summary>
        /// 向更新服务器查询新版本，有则下载并重启程序（没有更新服务器，什么也不做）
        /// </summary>
        public static void CheckUpdateStatus(string serverAddress, string currentVersion, string exeName)
        {
        }
    }
}
