using System.Windows;
using System.Windows.Controls;

namespace AlneDor.Client.Treatment
{
    /// <summary>
    /// QC质控：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmQualityControl
    {
        /// <summary>
        /// 选择分析仪：载入其质控规则、质控试剂与项目
        /// </summary>
        private void CKMachinequency_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            vm.SelectionChangedCKMCommand.Execute(CKMachinequency.SelectedValue);
        }

        /// <summary>
        /// 界面卸载后清空查询结果
        /// </summary>
        private void uControl_Unloaded(object sender, RoutedEventArgs e)
        {
            vm.UserControlUnLoadedCommand.Execute(null);
        }
    }
}
