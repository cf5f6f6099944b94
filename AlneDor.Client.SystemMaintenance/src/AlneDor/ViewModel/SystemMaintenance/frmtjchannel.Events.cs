using System.Windows;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.ViewModel.SystemMaintenance
{
    /// <summary>
    /// 体检项目配置：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmTjChannel
    {
        /// <summary>
        /// 窗口加载后读取仪器和项目的通道
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            (DataContext as FrmTjChannelViewModel).UserControlLoadedCommand.Execute(null);
        }
    }
}
