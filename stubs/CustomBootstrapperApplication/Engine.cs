// 代替安装程序的宿主引擎（显示安装向导 032 的引导程序）：向导只调用关闭启动画面。
namespace CustomBootstrapperApplication.Model
{
    /// <summary>
    /// 安装引擎
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// 关闭启动画面（替代品没有启动画面，无事可做）
        /// </summary>
        public static void CloseSplashScreen()
        {
        }
    }
}
