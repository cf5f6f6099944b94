using System.Windows;

namespace AlneDor.Client.FrontDesk
{
    /// <summary>
    /// 欠款管理：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmVeldaLixArrearageManagement
    {
        /// <summary>
        /// 界面卸载：清空欠费列表与查询条件
        /// </summary>
        private void uControl_Unloaded(object sender, RoutedEventArgs e)
        {
            vm.UserControlUnLoadedCommand.Execute(null);
        }
    }
}
