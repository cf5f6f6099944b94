using System;
using System.Windows;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 排队叫号：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmQueueSystem
    {
        /// <summary>
        /// 窗口加载：读取今天的排队
        /// </summary>
        private void wControl_Loaded(object sender, RoutedEventArgs e)
        {
            _vm.OnLoadedCommand.Execute(this);
        }

        /// <summary>
        /// 窗口关闭：清理视图模型的订阅
        /// </summary>
        private void wControl_Closed(object sender, EventArgs e)
        {
            _vm.UnLoadedCommand.Execute(this);
        }
    }
}
