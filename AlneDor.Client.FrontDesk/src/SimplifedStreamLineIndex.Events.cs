using System.Windows;

namespace AlneDor.Client.FrontDesk
{
    /// <summary>
    /// 导诊台首页面：界面事件转给视图模型的命令
    /// </summary>
    public partial class SimplifedStreamLineIndex
    {
        /// <summary>
        /// 界面加载：首次加载时打开第一个模块
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            _ViewModel.UserControlLoadedCommand.Execute(null);
        }
    }
}
