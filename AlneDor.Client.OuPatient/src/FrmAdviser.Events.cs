using System.Windows;
using System.Windows.Controls;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 患者队列：界面事件转给视图模型的命令（选择、结束命令在状态表加载完成后才创建，事件发生时取用）
    /// </summary>
    public partial class FrmAdviser
    {
        /// <summary>
        /// 界面加载后读取本人的患者队列
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            vm.UserControlLoadedCommand.Execute(this);
        }

        /// <summary>
        /// 选中病人后读取其执行项目
        /// </summary>
        private void dgPatList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (vm.SelectPatClickCommand != null)
                vm.SelectPatClickCommand.Execute(dgPatList.SelectedItem);
        }

        /// <summary>
        /// 本次治疗结束
        /// </summary>
        private void BtnComplete_Click(object sender, RoutedEventArgs e)
        {
            vm.CompleteClickCommand.Execute(dgPatList.SelectedItem);
        }

        /// <summary>
        /// 取消本次治疗结束
        /// </summary>
        private void BtnCancelComplete_Click(object sender, RoutedEventArgs e)
        {
            vm.CancelCompleteClickCommand.Execute(dgPatList.SelectedItem);
        }
    }
}
