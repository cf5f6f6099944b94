using System.Windows.Controls;

namespace AlneDor.Client.FrontDesk
{
    /// <summary>
    /// 门诊排班：界面事件转给视图模型的命令
    /// </summary>
    public partial class Scheduling
    {
        /// <summary>
        /// 选择日期：重新加载该月排班
        /// </summary>
        private void dtpDatePicker_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            // 绑定写回之后按新日期查询
            Dispatcher.BeginInvoke(new System.Action(() => _schedulingViewModel.SelectedDateChangedCommand.Execute(null)));
        }

        /// <summary>
        /// 选择诊区：重新读取医生、护士并查询排班
        /// </summary>
        private void cboBsLocation_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _schedulingViewModel.SelectedLocationIdChangedCommand.Execute(null);
        }
    }
}
