/*
 * Drives a phone-verification page. A send click looks up the BsUser bound to Telephone, generates
 * a random numeric code, texts it through UserInterface.SendSms and starts a one-second countdown
 * that keeps the send button disabled. Every change to the code box compares the trimmed input
 * with the stored code and sets CanNext for the page's host. The click and tick handlers share the
 * countdown field and one reusable timer.
 */
using System;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.WebInterface;

namespace AlneDor.Main
{
    public partial class SendValidateCode : Page
    {
        private DispatcherTimer disTimer;
        /// <summary>
        /// Seconds left before resending is allowed. The tick handler counts it down and resets it
        /// to 60 once it reaches zero.
        /// </summary>
        private int countSecond=60;
        private string _validateCode="";
        private string _telephone="";
        public SendValidateCode()
        {
            InitializeComponent();
            txtTelePhone.Focus();
        }
        public string ValidateCode { get { return _validateCode; } }
        public string Telephone { get { return _telephone; } set { _telephone = value; } }
       
        public string ErrorMsg { get; set; }
        public bool CanNext { get; set; }
        public BsUser UserInfo { get; set; }
        #region 发送短信
        private void btnSendValidateCode_Click(object sender, RoutedEventArgs e)
        {
            tbErrorMsg.Visibility = Visibility.Collapsed;
            //根据手机号获取用户信息
            UserInfo = DBClientService.Get<BsUser>("Mobile=@0", Telephone.Trim());
            if (UserInfo == null)
            {
                tbErrorMsg.Text = "*该手机号码没有绑定用户";
                tbErrorMsg.Visibility = Visibility.Visible;
                CanNext = false;
                return;
            }
            //产生验证码
            CanNext = false;
            byte[] bytes = new byte[4];
            new RNGCryptoServiceProvider().GetBytes(bytes);
            // Four random bytes, read as an unsigned integer and taken modulo 1000000, give a
            // value from 0 to 999999 with no padding. For example, 4294967295 yields 967295 and
            // 12345 stays five digits.
            _validateCode = (BitConverter.ToUInt32(bytes, 0) % 1000000).ToString();
            string msgContent = string.Format("验证码：【{0}】", _validateCode);
            UserInterface ui = new UserInterface();
            if (ui.SendSms(Telephone, msgContent))
            {
                // Because the timer is created only once, Tick is attached only once, however many
                // sends happen.
                if (disTimer == null)
                {
                    disTimer = new DispatcherTimer();
                    disTimer.Tick += new EventHandler(disTimer_Tick);
                }
                disTimer.Interval = new TimeSpan(0, 0, 0, 1);
                disTimer.Start();
                btnSendValidateCode.IsEnabled = false;

            }
        }
        #endregion
        #region 发送验证码时间
        private void disTimer_Tick(object sender, EventArgs e)
        {
            // From 60 the button shows 60 down to 1 on successive ticks. The next tick re-enables
            // it, about 61 seconds after sending.
            if (countSecond == 0) {
                countSecond = 60;
                disTimer.Stop();
                btnSendValidateCode.IsEnabled = true;
                btnSendValidateCode.Content = "重新发送";
                return;
            }
            if (btnSendValidateCode.Dispatcher.CheckAccess())
            {
                btnSendValidateCode.Content = string.Format("{0}秒后重新发送", countSecond.ToString());
            }
            else
            {
                btnSendValidateCode.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() => { 
                  btnSendValidateCode.Content=  string.Format("{0}秒后重新发送",countSecond.ToString());
                }));
            }
            countSecond--;
            
        }
        #endregion

        private void txtValidateCode_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Clearing CanNext first means an earlier match does not survive a later edit.
            CanNext = false;
            if (txtValidateCode.Text.Trim() == string.Empty)
            {
                tbErrorMsg.Text = "*请输入验证码";
                tbErrorMsg.Visibility = Visibility.Visible;
                return;
            }
            if (txtValidateCode.Text.Trim() == ValidateCode)
            {
                CanNext = true;
                tbErrorMsg.Visibility = Visibility.Collapsed;
                return;
            }
            CanNext = false;
            tbErrorMsg.Text = "*验证码不正确";
            tbErrorMsg.Visibility = Visibility.Visible;
        }

        private void uControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // The timer exists only after a successful send, so it may still be null here.
            if (disTimer != null) {
                disTimer.Stop();
            }
        }
    }
}
