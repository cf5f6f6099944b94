using System.Windows;
using AlneDor.ViewModel.Treatment;

namespace AlneDor.Client.Treatment
{
    /// <summary>
    /// 质控标准：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmQCstandard
    {
        /// <summary>
        /// 窗口加载后读取分析仪与质控标准
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            ViewModelManager.Instance.FrmQCstandardViewModel.UserControlLoadedCommand.Execute(null);
        }
    }
}
