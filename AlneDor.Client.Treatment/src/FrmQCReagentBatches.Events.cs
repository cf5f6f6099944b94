using System.Windows;
using System.Windows.Controls;
using AlneDor.ViewModel.Treatment;

namespace AlneDor.Client.Treatment
{
    /// <summary>
    /// 质控试剂：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmQCReagentBatches
    {
        /// <summary>
        /// 窗口加载后读取分析仪、质控试剂与质控标准
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            ViewModelManager.Instance.FrmQCReagentBatchesViewModel.UserControlLoadedCommand.Execute(null);
        }

        /// <summary>
        /// 选择分析仪：按分析仪筛选试剂
        /// </summary>
        private void CKMachinequency_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ViewModelManager.Instance.FrmQCReagentBatchesViewModel.SelectionChangedCommand.Execute(CKMachinequency.SelectedValue);
        }
    }
}
