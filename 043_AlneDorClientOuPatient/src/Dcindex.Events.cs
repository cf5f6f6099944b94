using System.Windows;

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
    }
}
