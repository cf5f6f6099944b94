/*
 * A settings window for the telephone helper: a number or characters dialed before each call, plus
 * the DTMFLevel and AMLinein application settings. The constructor fills the fields from
 * TelBox.PreCallNumber and AppSettings. Saving writes all three values back with
 * Utils.UpdateAppConfig and also updates TelBox.PreCallNumber in memory, so the new prefix is used
 * without reading the configuration again. The window closes only after a successful save.
 */
using System;
using System.Configuration;
using System.Windows;
using System.Windows.Input;
using AlneDor.Client.Base.BaseForm.ViewModel;
using AlneDor.Config.Common;
using AlneDor.Config;

namespace AlneDor.Client.Base.BaseForm
{
    /// <summary>
    /// 电话助手界面
    /// </summary>
    public partial class FrmSetPhoneAssert : Window
    {
        public FrmSetPhoneAssert()
        {
            InitializeComponent();

            // The check box is ticked only when a prefix is already stored. An empty prefix means
            // the feature is off.
            if (global::AlneDor.Config.TelBox.PreCallNumber != "")
            {
                this.cbNumber.IsChecked = true;
                this.txtNumber.Text = global::AlneDor.Config.TelBox.PreCallNumber;
            }
            // A missing key leaves its text box at whatever value the window markup gives it.
            if (System.Configuration.ConfigurationManager.AppSettings["DTMFLevel"] != null)
                this.txtDTMFLevel.Text = System.Configuration.ConfigurationManager.AppSettings["DTMFLevel"].ToString();
            if (System.Configuration.ConfigurationManager.AppSettings["AMLinein"] != null)
                this.txtAMLinein.Text = System.Configuration.ConfigurationManager.AppSettings["AMLinein"].ToString();
        }

        /// <summary>
        /// 退出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// MouseMove
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
        /// <summary>
        /// 保存配置文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnComit_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                string strNumber = this.txtNumber.Text.Trim();
                // With the check box ticked, an empty prefix is rejected and nothing at all is
                // saved. With it unticked, the stored prefix is cleared.
                if (this.cbNumber.IsChecked == true)
                {
                    if (strNumber == "")
                    {
                        FrmMessageRemind.Show("若启用此功能，请输入加拨的号码(或字符)。");
                        return;
                    }
                    Utils.UpdateAppConfig("PreCallNumber", strNumber);
                }
                else
                {
                    Utils.UpdateAppConfig("PreCallNumber", "");
                }
                // Both values are saved as trimmed text without any check, so an empty box stores
                // an empty value.
                Utils.UpdateAppConfig("DTMFLevel", this.txtDTMFLevel.Text.Trim());
                Utils.UpdateAppConfig("AMLinein", this.txtAMLinein.Text.Trim());
                //更新商务电话配置实体
                global::AlneDor.Config.TelBox.PreCallNumber = this.cbNumber.IsChecked == true ? strNumber : "";

                FrmMessageRemind.Show("保存成功！", "提示");


                this.Close();
            }
            catch (Exception ex)
            {
                // Any exception is shown and the window stays open. Config updates that already
                // succeeded before the failure stay written.
                FrmMessageRemind.Show(ex.Message, "提示");
            }
        }
    }
}
