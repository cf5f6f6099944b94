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

        /// <summary>
        /// 选择事务：作为当前事务；列表重取清空选择时，新建未保存的事务留在编辑中（随所选日期移动）
        /// </summary>
        private void dgAffairs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            object aff = (sender as DataGrid).SelectedItem;
            if (aff != null || vm.CurrentAff == null || vm.CurrentAff.ID > 0)
                vm.CurrentAff = aff as AlneDor.Model.MyAffairs;
        }
    }
}
