using System.Windows;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 周小结：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmMyWeekSummary
    {
        /// <summary>
        /// 界面加载：把编辑器交给视图模型，并查询周报
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            (DataContext as FrmMyWeekSummaryViewModel).UserControlLoadedCommand.Execute(emrEditor);
        }
    }
}
