using System.Windows;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 病人全部信息（GalveTra 客户版）：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmPatientAllInfo_GalveTra
    {
        /// <summary>
        /// 窗体加载后读取病人资料与照片
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            vm.UserControlLoadedCommand.Execute(null);
        }
    }
}
