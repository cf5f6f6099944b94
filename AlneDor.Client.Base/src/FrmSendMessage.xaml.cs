/*
 * WPF dialog that lets the user review and edit a phone number and SMS text before sending. The
 * static ShowDialog wraps the message in a greeting and a closing, shows the window modally, then
 * writes the trimmed textbox contents back through the ref parameters and returns the dialog
 * result. In test mode no window opens and true is returned.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
namespace AlneDor.Client.Base
{
    /// <summary>
    /// 短信发送框.xaml 的交互逻辑
    /// </summary>
    public partial class FrmSendMessage : Window
    {
        #region 属性

        private string _mobile;
        /// <summary>
        /// 手机号码
        /// </summary>
        public string Mobile
        {
            get
            {
                return _mobile;
            }
            set { _mobile = value; }
        }

        private string _message;
        /// <summary>
        /// 短息内容
        /// </summary>
        public string Message
        {
            get
            {
                return _message;
            }
            set { _message = value; }
        }

        #endregion

        #region 构造方法
        /// <summary>
        /// 构造
        /// </summary>
        public FrmSendMessage()
        {
            InitializeComponent();
        }
        #endregion
        #region 公有方法

        /// <summary>
        /// 短信发送框
        /// </summary>
        /// <param name="patName"></param>
        /// <param name="mobile"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public static bool? ShowDialog(string patName, ref string mobile, ref string message)
        {
            //测试版本直接发送成功
            if (AlneDor.Config.UserProfiles.IsProcessTestMode)
            {
                // The ref arguments are left exactly as passed in this case.
                return true;
            }
            FrmSendMessage msg = new FrmSendMessage { Mobile = mobile, Message = message }; ;
            // For patName "Li" the text starts "尊敬的Li，您好！"; the ending adds a fixed wish and then
            // the configured location name, each in 【】.
            string temp = string.Format("尊敬的{0}，您好！", patName);
            string end = "";
            end += "【祝您身体健康，生活愉快！】";
            end += string.Format("【{0}】", AlneDor.Config.UserProfiles.LocationName);
            msg.txtMobile.Text = mobile;
            msg.txtMessage.Text = temp + message + end;
            bool? dialogResult = msg.ShowDialog();
            // This runs however the window closed, so edited text is copied back even on cancel;
            // callers should check the returned value.
            mobile = msg.txtMobile.Text.Trim();
            message = msg.txtMessage.Text.Trim();
            return dialogResult;
        }
        #endregion
        #region 事件

        /// <summary>
        /// 确认发送
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            // Only the trimmed length is checked: " 13800000000 " passes, and any 11 characters
            // pass because digits are not checked.
            if (txtMobile.Text.Trim().Length != 11)
            {
                FrmMessageRemind.Show("手机号码格式不正确！");
                return;
            }
            // Assigning DialogResult closes the modal window and makes ShowDialog return true.
            DialogResult = true;
        }

        /// <summary>
        /// 按下标题栏，窗体移动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove is only valid while the left button is held down.
            if (e.LeftButton == MouseButtonState.Pressed)
                DragMove();
        }

        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Closes the window so ShowDialog returns false.
            DialogResult = false;
        }
        #endregion
    }
}
