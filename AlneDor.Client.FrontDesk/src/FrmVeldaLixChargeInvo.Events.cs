using System.Windows;
using System.Windows.Controls;

namespace AlneDor.Client.FrontDesk
{
    /// <summary>
    /// 收费弹窗：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmVeldaLixChargeInvo
    {
        /// <summary>
        /// 窗体加载：列出支付方式并按实收金额分摊，实收金额取得焦点
        /// </summary>
        private void uControl_LoadedJoin(object sender, RoutedEventArgs e)
        {
            // 共用的视图模型：上次打开时留下的提示标记不带到这次
            vm.IsPrompt = false;
            vm.UserControlLoadedCommand.Execute(this);
            uControl_Loaded(sender, e);
        }

        /// <summary>
        /// 实收金额改变：先检查输入，加载后再算找零或新欠款并重新分摊
        /// </summary>
        private void txtActualCharge_TextChangedJoin(object sender, TextChangedEventArgs e)
        {
            txtActualCharge_TextChanged(sender, e);
            if (IsLoaded)
                vm.TextBoxActualChargeTextChangedCommand.Execute(null);
        }
    }
}
