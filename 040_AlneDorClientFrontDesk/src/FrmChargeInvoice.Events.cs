using System.Windows;

namespace AlneDor.Client.FrontDesk
{
    /// <summary>
    /// 收费：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmChargeInvoice
    {
        /// <summary>
        /// 收费：收费成功后窗口以确定关闭，打开它的诊疗界面随后刷新
        /// </summary>
        private void btnCharge_Click(object sender, RoutedEventArgs e)
        {
            vm.ChargeCommand.Execute(null);
            if (vm.IsCharged)
                DialogResult = true;
        }
    }
}
