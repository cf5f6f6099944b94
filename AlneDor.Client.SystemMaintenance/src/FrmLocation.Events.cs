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
        /// <summary>
        /// 双击营业执照或许可证：选图片上传（视图模型按图片名区分两者）
        /// </summary>
        private void border_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2 && vm.SelectBsLocation != null)
                vm.UpPhotoMouseDoubleClickCommand.Execute(sender == border ? imgLicensePhoto : imgPhoto1);
        }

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
