using System.Windows;

namespace AlneDor.Client.FrontDesk
{
    /// <summary>
    /// 批量发送短信、微信后的提示
    /// </summary>
    public partial class FrmMessageSending : Window
    {
        /// <param name="isSendMs">true为短信，false为微信</param>
        public FrmMessageSending(bool isSendMs)
        {
            InitializeComponent();
            this.Title = isSendMs ? "发送短信" : "发送微信";
            tbkMessage.Text = isSendMs ? "短信已提交发送。" : "微信已提交发送。";
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
