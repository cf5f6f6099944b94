using System.Windows;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 理疗执行：界面事件转给视图模型的命令（开始、停止、完成命令在费用类别加载完成后才创建，点击时取用）
    /// </summary>
    public partial class PhysiotherapyExe
    {
        /// <summary>
        /// 界面加载后读取当前病人的理疗项目
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            vm.UserControlLoadedCommand.Execute(this);
        }

        /// <summary>
        /// 界面卸载：被宿主移走（返回或切换模块）时解锁病人并退订消息（关掉的界面不再随选中的病人加锁）；主窗口切换一级模块时界面仍在宿主中，不卸载
        /// </summary>
        private void uControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (Parent == null)
            {
                vm.IsOpened = false;
                vm.Cleanup();
            }
        }

        /// <summary>
        /// 开始选中的理疗项目
        /// </summary>
        private void BtnStart_Click(object sender, RoutedEventArgs e)
        {
            if (dgPhysiotherapyInfo.SelectedItem != null)
                vm.StartCommand.Execute(dgPhysiotherapyInfo.SelectedItem);
        }

        /// <summary>
        /// 停止选中的理疗项目
        /// </summary>
        private void BtnStop_Click(object sender, RoutedEventArgs e)
        {
            if (dgPhysiotherapyInfo.SelectedItem != null)
                vm.StopCommand.Execute(dgPhysiotherapyInfo.SelectedItem);
        }

        /// <summary>
        /// 完成选中的理疗项目
        /// </summary>
        private void BtnComplete_Click(object sender, RoutedEventArgs e)
        {
            vm.CompleteClickCommand.Execute(dgPhysiotherapyInfo.SelectedItem);
        }

        /// <summary>
        /// 取消完成选中的理疗项目
        /// </summary>
        private void BtnCancelComplete_Click(object sender, RoutedEventArgs e)
        {
            vm.CancelCompleteClickCommand.Execute(dgPhysiotherapyInfo.SelectedItem);
        }
    }
}
