using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;

namespace AlneDor.Main
{
    /// <summary>
    /// 按钮扩展
    /// </summary>
    internal static class ButtonExtensions
    {
        /// <summary>
        /// 以程序点击按钮（引发 Click 并执行其命令）
        /// </summary>
        public static void PerformClick(this Button button)
        {
            IInvokeProvider invoke = new ButtonAutomationPeer(button).GetPattern(PatternInterface.Invoke) as IInvokeProvider;
            if (invoke != null)
                invoke.Invoke();
        }
    }
}
