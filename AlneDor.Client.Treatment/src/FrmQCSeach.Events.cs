using System.Windows;
using System.Windows.Controls;
using FrmQCDetectionViewModel = AlneDor.ViewModel.OuPatient.FrmQCDetectionViewModel;

namespace AlneDor.Client.Treatment
{
    /// <summary>
    /// 质控查询：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmQCSeach
    {
        /// <summary>
        /// 窗口加载后读取全部质控检测项
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            (DataContext as FrmQCDetectionViewModel).UserControlLoadedCommand.Execute(null);
        }

        /// <summary>
        /// 选择分析仪：按分析仪筛选
        /// </summary>
        private void CKMachinequency_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (DataContext as FrmQCDetectionViewModel).SelectionChangedCKMCommand.Execute(CKMachinequency.SelectedValue);
        }
    }
}
