using System.Windows.Controls;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.FrontDesk
{
    /// <summary>
    /// 护士排班编辑：界面事件转给视图模型（门诊排班的视图模型）的命令
    /// </summary>
    public partial class NursesScheduling
    {
        /// <summary>
        /// 选择诊区：重新读取该诊区的护士与当天护士排班
        /// </summary>
        private void cboLocation_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SchedulingViewModel vm = DataContext as SchedulingViewModel;
            if (vm != null) vm.SelectedLocationChangedCommand.Execute(null);
        }

        /// <summary>
        /// 选择日期：重新读取当天护士排班
        /// </summary>
        private void dpStartTime_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            SchedulingViewModel vm = DataContext as SchedulingViewModel;
            // 绑定写回之后按新日期查询
            if (vm != null) Dispatcher.BeginInvoke(new System.Action(() => vm.SelectedDateChangedExecuteCommand.Execute(null)));
        }
    }
}
