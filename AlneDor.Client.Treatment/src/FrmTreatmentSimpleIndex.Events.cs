using System.Windows;
using AlneDor.ViewModel.Treatment;

namespace AlneDor.Client.Treatment
{
    /// <summary>
    /// 诊疗业务首页：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmTreatmentSimpleIndex
    {
        /// <summary>
        /// 界面加载后打开问诊界面
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            ViewModelManager.Instance.SimplifedStreamLineIndexViewModel.UserControlLoadedCommand.Execute(null);
        }
    }
}
