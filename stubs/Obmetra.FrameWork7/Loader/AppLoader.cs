// 代替外部框架 Obmetra.FrameWork7 的应用加载器：加载时读入配置中的数据库连接。
using Obmetra.FrameWork7.Services;

namespace Obmetra.FrameWork7.Loader
{
    /// <summary>
    /// 框架加载
    /// </summary>
    public static class AppLoader
    {
        /// <summary>
        /// 加载框架运行所需的配置
        /// </summary>
        public static void Load()
        {
            DbProviderManager.Load();
        }
    }
}
