using System.Windows;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.SystemMaintenance
{
    /// <summary>
    /// 质控检测项目：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmQCDetection
    {
        /// <summary>
        /// 窗口加载后读取质控标准和检测项目
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            (DataContext as FrmQCDetectionViewModel).UserControlLoadedCommand.Execute(null);
        }
    }
}
