using System.Windows;

namespace AlneDor.Client.SystemMaintenance
{
    /// <summary>
    /// 诊所维护：界面加载后读取诊所列表
    /// </summary>
    public partial class FrmLocation
    {
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            vm.UcFrmLocationLoadedCommand.Execute(null);
        }
    }
}
