using System.Windows;
using System.Windows.Controls;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 我的日程：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmMyAffairs
    {
        /// <summary>
        /// 界面加载：日历新开在本月、未选日期，事务回到今天读取
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            vm.SelectedYMD = System.DateTime.Today;
            vm.SelectedDatesChangedCommand.Execute(null);
        }

        /// <summary>
        /// 日历选择日期：读取该日的事务
        /// </summary>
        private void calendar1_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            if (calendar1.SelectedDate.HasValue)
            {
                vm.SelectedYMD = calendar1.SelectedDate.Value;
                vm.SelectedDatesChangedCommand.Execute(null);
            }
        }
    }
}
