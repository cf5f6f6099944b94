using System.Windows.Controls;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.FrontDesk
{
    /// <summary>
    /// 医生排班编辑：界面事件转给视图模型（门诊排班的视图模型）的命令
    /// </summary>
    public partial class FrmDoctorsScheduling
    {
        /// <summary>
        /// 选择诊所：重新读取该诊所的医生与当天排班
        /// </summary>
        private void cboLocation_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SchedulingViewModel vm = DataContext as SchedulingViewModel;
            if (vm != null) vm.SelectedLocationChangedCommand.Execute(null);
        }

        /// <summary>
        /// 选择班次：按班次生成时段号源（界面初次绑定时的选中与新增排班清回的空白项不算；读取排班时视图模型摘掉该命令）
        /// </summary>
        private void cboTimeSpan_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SchedulingViewModel vm = DataContext as SchedulingViewModel;
            if (vm != null && vm.TimeSpanIdSelectChangeCommand != null && e.RemovedItems.Count > 0 && cboTimeSpan.SelectedIndex > 0)
                vm.TimeSpanIdSelectChangeCommand.Execute(null);
        }
    }
}
