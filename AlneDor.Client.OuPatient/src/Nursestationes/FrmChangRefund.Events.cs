using System.Windows;

namespace AlneDor.Client.OuPatient.Nursestationes
{
    /// <summary>
    /// 退费：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmChangRefund
    {
        /// <summary>
        /// 窗体加载：读取支付方式与会员余额，实收金额取得焦点
        /// </summary>
        private void uControl_LoadedJoin(object sender, RoutedEventArgs e)
        {
            vm.UserControlLoadedCommand.Execute(this);
            uControl_Loaded(sender, e);
        }
    }
}
