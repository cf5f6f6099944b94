using System.Windows;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 病人信息窗体2：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmPatientAllInfo_2
    {
        /// <summary>
        /// 窗体加载后读取病人资料与照片
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            // 打开在客户档案页时不经选页，按该页的规则刷新（含查看权限与病人资料）
            if (vm.SelectedIndex == 0 && vm.CurrentPatient != null) vm.RefreshTabItemDataCommand.Execute(null);
            else vm.UserControlLoadedCommand.Execute(null);
        }
    }
}
