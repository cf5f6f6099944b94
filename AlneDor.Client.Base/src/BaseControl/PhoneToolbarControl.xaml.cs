/*
 * Connects a phone toolbar to the static TelBox device wrapper. On load it shows an error label if
 * the device isn't working. Its buttons dial a number, stop a call, reopen the device, open a
 * settings dialog or open help pages. Dialing checks device state, hook state and busy state in
 * that order before calling, and reports problems through FrmMessageRemind.
 */
using AlneDor.Client.Base.BaseForm;
using System;
using System.Diagnostics;
using System.Windows;
using AlneDor.Config;

namespace AlneDor.Client.Base.BaseControl
{
    public partial class PhoneToolbarControl
    {
        public PhoneToolbarControl()
        {
            InitializeComponent();
            // The error label is set from TelBox.IsWorking on each Loaded, so it is refreshed
            // whenever the control is attached to the visual tree again.
            Loaded += PhoneToolbarControl_Loaded;
        }

        private void PhoneToolbarControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (!TelBox.IsWorking)  tbError.Visibility = Visibility.Visible;
            else tbError.Visibility = Visibility.Collapsed;
        }


        private void btnCall_Click(object sender, RoutedEventArgs e)
        {
            string o_strMsg = "";
            if (!AlneDor.Config.TelBox.IsWorking)
            {
                FrmMessageRemind.Show("电话盒连接异常，初始化失败！", "提示");
                return;
            }

            // A true result means the handset is still on the hook. A message filled in by
            // IsTelHangUp is shown in place of the default prompt.
            if (TelBox.IsTelHangUp(ref o_strMsg))
            {
                if (o_strMsg == "")
                    FrmMessageRemind.Show("请先摘机，再拨号！");
                else
                    FrmMessageRemind.Show(o_strMsg);
                return;
            }
            // The button is disabled before the try, so the finally re-enables it on every exit,
            // including the early return for an empty number.
            btnCall.IsEnabled = false;
            try
            {
                // While TelBox is busy the click does nothing and shows no message.
                if (!TelBox.IsBusy)
                {
                    if (txtNumbers.Text.Trim() == string.Empty)
                    {
                        FrmMessageRemind.Show("请输入电话号码！", "提示");
                        return;
                    }

                    TelBox.CallTelephone(txtNumbers.Text.Trim(), ref o_strMsg);
                    if (o_strMsg != "") FrmMessageRemind.Show(o_strMsg);
                }
            }
            finally
            {
                btnCall.IsEnabled = true;
            }
        }

        private void btnInitTelBox_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Closing the device and dropping the USB line first makes OpenDev start from a
                // closed state. When OpenDev returns false, strTip holds the reason shown to the
                // user.
                TelBox.CloseDev();
                TelBox.BreakOffUSBLine();
                string strTip = "";
                if (AlneDor.Config.TelBox.OpenDev(ref strTip))
                {
                    // Only a successful reopen hides the error label. A failed one leaves the
                    // label as it was.
                    tbError.Visibility = Visibility.Collapsed;
                    FrmMessageRemind.Show("电话盒初始化成功！");
                }
                else FrmMessageRemind.Show(strTip);
            }
            catch (Exception ex)
            {
                FrmShowError.Show(ex, "初始化电话盒失败", "错误提示");
            }
        }

        private void BtnSet_OnClick(object sender, RoutedEventArgs e)
        {
           var frmSetPhoneAssert = new FrmSetPhoneAssert();
           // ShowDialog blocks until the settings dialog is closed.
           frmSetPhoneAssert.ShowDialog();
        }

        private void btnStopCall_Click(object sender, RoutedEventArgs e)
        {
            TelBox.StopCall();
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            string url = "http://support.example/explain_w/254.html";
            Process.Start(url);
        }


        private void Hyperlink_Click_1(object sender, RoutedEventArgs e)
        {
            string url = "http://support.example/a/SiteFile.aspx?p=file/%5C%E7%94%B5%E8%AF%9D%E7%9B%92%E5%AD%90%E9%A9%B1%E5%8A%A8%E6%96%87%E4%BB%B6.rar";
            Process.Start(url);
        }
    }
}
