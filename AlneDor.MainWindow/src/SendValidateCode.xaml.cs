/*
 * Verifies a phone number by looking up the user who owns it, generating a random six-digit code,
 * sending it by SMS through CommonServices.SendMessage and disabling the send button for a
 * countdown. The number is taken from the Telephone property. Checking runs as the user types:
 * CanNext becomes true only when the trimmed input equals the last generated code. UserInfo holds
 * the matched user for callers to read.
 */
namespace AlneDor.MainWindow
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;
    using AlneDor.ViewModel.Presenter;
    using AlneDor.Model;
    using System.Windows.Threading;
    using AlneDor.Config.Service;
    /// <summary>
    /// 发送验证码界面
    /// </summary>
    public partial class SendValidateCode : Page
    {
        /// <summary>
        /// Counts down by one per timer tick from 60 and is reset to 60 when the countdown ends.
        /// </summary>
        private int countSecond = 60;
        /// <summary>
        /// Null whenever no countdown is running; it is cleared on finish and on unload, so the
        /// next send creates a fresh timer.
        /// </summary>
        DispatcherTimer disTimer = null;

        /// <summary>
        /// Empty until a code is generated; each send attempt for a known user replaces it.
        /// </summary>
        private string _validateCode = "";
        /// <summary>
        /// 验证码
        /// </summary>
        public string ValidateCode
        {
            get { return _validateCode; }
        }
        /// <summary>
        /// 手机号码
        /// </summary>
        private string _telephone = "";
        public string Telephone
        {
            get { return _telephone; }
            set { _telephone = value; }
        }

        private string _ErrorMsg;
        /// <summary>
        /// 下一步验证不通过的错误提示
        /// </summary>
        public string ErrorMsg
        {
            get { return _ErrorMsg; }
            set { _ErrorMsg = value; }
        }

        private bool _CanNext;
        /// <summary>
        /// 是否可以跳到下一页
        /// </summary>
        public bool CanNext
        {
            get { return _CanNext; }
            set { _CanNext = value; }
        }
        private BsUser _UserInfo;

        /// <summary>
        /// 用户实体
        /// </summary>
        public BsUser UserInfo
        {
            get { return _UserInfo; }
            set { _UserInfo = value; }
        }

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public SendValidateCode()
        {
            InitializeComponent();
            txtTelePhone.Focus();
        }

        #endregion

        #region 事件
        /// <summary>
        /// 开始发送验证码
        /// </summary>
        private void btnSendValidateCode_Click(object sender, RoutedEventArgs e)
        {
            //隐藏错误提示信息
            tbErrorMsg.Visibility = Visibility.Hidden;

            // A null result means no user has this trimmed mobile number, and no code is
            // generated.
            UserInfo = DBClientService.Get<BsUser>("Mobile=@0", new object[] { Telephone.Trim() });
            if (UserInfo == null)//提示手机没有绑定任何用户
            {
                tbErrorMsg.Text = "*该手机号码没有绑定用户";
                tbErrorMsg.Visibility = Visibility.Visible;
                CanNext = false;
                return;
            }

            // 每次发送都创建新的验证码
            CanNext = false;
            // Four random bytes give one UInt32 for the code.
            byte[] randomBytes = new byte[4];
            using (System.Security.Cryptography.RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
            {
                rng.GetBytes(randomBytes);
            }
            // The remainder falls in 0..899999, and adding 100000 gives a six-digit code; for
            // example, 4000000000 % 900000 = 400000, which yields "500000".
            _validateCode = (100000 + (int)(BitConverter.ToUInt32(randomBytes, 0) % 900000)).ToString();
            string strMessageBody = string.Format("验证码：【{0}】", _validateCode);

            // An ErrorCode of 0 means success; on any other value no countdown starts and the
            // button stays enabled, but the new code already replaces the previous one.
            AlneDor.Model.Parameter.ReturnValue rtn = CommonServices.SendMessage(Telephone, _validateCode, "全科信息系统");
            if (rtn.ErrorCode == 0)
            {
                //开启计时器
                if (disTimer == null) disTimer = new DispatcherTimer();
                disTimer.Interval = new TimeSpan(0, 0, 0, 1);
                disTimer.Tick += new EventHandler(disTimer_Tick);
                disTimer.Start();
                //禁用按钮
                btnSendValidateCode.IsEnabled = false;
            }
        }

        /// <summary>
        /// 发送验证码一分钟内不能再发
        /// </summary>
        private void disTimer_Tick(object sender, EventArgs e)
        {
            // The text shows 60 down to 1 on successive ticks, and the tick at 0 re-enables the
            // button, so the lockout lasts about 61 seconds.
            if (countSecond == 0)
            {
                btnSendValidateCode.IsEnabled = true;//发送验证码按钮可用
                tbValidateCode.Text = "重新获取验证码";
                countSecond = 60;
                disTimer.Stop();
                disTimer = null;
            }
            else
            {
                // Both branches write the same text; BeginInvoke is used only when the call is not
                // on the button's dispatcher thread.
                if (btnSendValidateCode.Dispatcher.CheckAccess())
                {
                    tbValidateCode.Text = string.Format("还剩{0}秒", countSecond.ToString());
                }
                else
                {
                    btnSendValidateCode.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
                    {
                        tbValidateCode.Text = string.Format("还剩{0}秒", countSecond.ToString());
                    }));
                }
                countSecond--;
            }
        }
        /// <summary>
        /// 验证码文字发生变化，检验验证码是否输入正确
        /// </summary>
        private void txtValidateCode_TextChanged(object sender, TextChangedEventArgs e)
        {
            CanNext = false;
            // Empty input is handled before the code comparison, so entering nothing cannot match
            // the empty code that exists before any send.
            if (txtValidateCode.Text.Trim() == string.Empty)
            {
                tbErrorMsg.Text = "*请输入验证码";
                tbErrorMsg.Visibility = Visibility.Visible;
            }
            else if (txtValidateCode.Text.Trim() == ValidateCode)
            {
                CanNext = true;
                tbErrorMsg.Visibility = Visibility.Hidden;
            }
            else
            {
                CanNext = false;
                tbErrorMsg.Text = "*验证码不正确";
                tbErrorMsg.Visibility = Visibility.Visible;
            }
        }

        private void uControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Unloading stops the countdown, but the button state and countSecond are left as they
            // are.
            if (disTimer != null)
            {
                disTimer.Stop();
                disTimer = null;
            }
        }
        #endregion
    }
}
