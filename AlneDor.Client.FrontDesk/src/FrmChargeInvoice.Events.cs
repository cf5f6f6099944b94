using System.Windows;
using System.Windows.Controls;

namespace AlneDor.Client.FrontDesk
{
    /// <summary>
    /// 收费：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmChargeInvoice
    {
        /// <summary>
        /// 收费：先提交正在编辑的金额（现金随之找平；金额被拒时不收），收费成功后窗口以确定关闭，打开它的诊疗界面随后刷新
        /// </summary>
        private void btnCharge_Click(object sender, RoutedEventArgs e)
        {
            payRefused = false;
            if (!drgPaymentWay.CommitEdit(DataGridEditingUnit.Row, true) || payRefused)
                return;
            vm.ChargeCommand.Execute(null);
            if (vm.IsCharged)
                DialogResult = true;
        }
    }
}
