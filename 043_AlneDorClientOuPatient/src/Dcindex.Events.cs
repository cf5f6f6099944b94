using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 门诊工作首页：界面事件转给视图模型的命令
    /// </summary>
    public partial class Dcindex
    {
        /// <summary>
        /// 界面加载后刷新病人列表并开始定时刷新
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            _viewmodel.LoadCommand.Execute(null);
        }

        /// <summary>
        /// 界面卸载后停止定时刷新
        /// </summary>
        private void uControl_Unloaded(object sender, RoutedEventArgs e)
        {
            _viewmodel.UnloadedCommand.Execute(null);
        }

        /// <summary>
        /// 双击病人列表：选中的病人作为当前病人并传给各界面
        /// </summary>
        private void PatientList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            _viewmodel.TodayPatientListDoubleClickCommand.Execute((sender as ListBox).SelectedItem);
        }
    }
}
