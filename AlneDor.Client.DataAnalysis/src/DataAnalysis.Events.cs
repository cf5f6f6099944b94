using System.Windows;

namespace AlneDor.Client.DataAnalysis
{
    /// <summary>
    /// 数据分析：界面事件转给视图模型的命令
    /// </summary>
    public partial class DataAnalysis
    {
        /// <summary>
        /// 界面加载后读取本诊所的数据分析菜单
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            _viewModel.LoadCommand.Execute(null);
        }
    }
}
