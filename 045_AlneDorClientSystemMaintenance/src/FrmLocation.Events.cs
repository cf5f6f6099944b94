using System.Windows;
using System.Windows.Controls;
using AlneDor.Model;

namespace AlneDor.Client.SystemMaintenance
{
    /// <summary>
    /// 诊所维护：界面加载后读取诊所列表；选中诊所后按ID重新读取该诊所
    /// </summary>
    public partial class FrmLocation
    {
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            vm.UcFrmLocationLoadedCommand.Execute(null);
        }

        private void dgLocation_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            BsLocation location = (sender as DataGrid).SelectedItem as BsLocation;
            if (location == null)
                return;
            vm.SelectBsLocation = location;
            vm.DrgLoctionSelectedCellsChangedCommand.Execute(null);
        }
    }
}
