/*
 * First data-entry step: it collects the unit name, the person's name, a phone number and an SMS
 * verification code, and registers them with a remote service. Requesting a code starts a
 * 120-second countdown that keeps the request button disabled, and the reply is kept so it can be
 * sent back with the registration. A successful registration stores a key in the shared view
 * model's KeyValue, as does a code request that reports the phone as already registered. In both
 * cases the wizard moves on to FrmSecondStep by hiding this window.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SetupCloud.ViewModels;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using CustomBootstrapperApplication.Model;
using System.Threading;

namespace SetupCloud.Views
{
    /// <summary>
    /// FrmFirstStep.xaml 的交互逻辑
    /// </summary>
    public partial class FrmFirstStep : System.Windows.Window
    {
        private InstallViewModel installViewModel;
        /// <summary>
        /// This holds the raw reply of the VerifyCode request, which is sent as the Code parameter
        /// of ApplyForSubmit. It stays empty if registration is submitted without first requesting
        /// a code.
        /// </summary>
        private string codePhone = "";
        private System.Windows.Forms.Timer timer;
        /// <summary>
        /// Seconds left in the countdown; it is reset to 120 whenever the countdown ends or the
        /// code request fails.
        /// </summary>
        private int time = 120;
        public FrmFirstStep(InstallViewModel viewModel)
        {
            InitializeComponent();
            this.DataContext = viewModel;
            this.installViewModel = viewModel;
            this.Loaded += (sender,e) =>
            {
                Engine.CloseSplashScreen();
            };
            this.Closed += (sender, e) =>
                {
                    viewModel.CancelCommand.Execute(this);
                };
        }

        private void Window_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        //手动取消按钮
        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            //对话框取消
            installViewModel.CancelCommand.Execute(this);


            this.Close();

        }

        //请求发送单位详细信息
        private void BtnNext_Click(object sender, RoutedEventArgs e)
        {
            // SendInfoToService does both the validation and the remote call. When it returns
            // false it has already shown a message box, so nothing more is shown here.
            if (SendInfoToService())
            {
                

                FrmSecondStep frm = new FrmSecondStep(this.installViewModel);
                // The install command is allowed only after registration succeeds, and a failed
                // attempt clears it again.
                installViewModel.IsCanExeInstallCommand = true;
                
                frm.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                frm.Show();
                // Hide keeps this window alive without raising Closed, so moving forward does not
                // run CancelCommand.
                this.Hide();
            }
            else
            {
                installViewModel.IsCanExeInstallCommand = false;
            }
        }

        private void BtnPrev_Click(object sender, RoutedEventArgs e)
        {
            // A new main window is created each time instead of returning to an earlier instance.
            FrmMainWindow frmMain = new FrmMainWindow(installViewModel);

            frmMain.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            frmMain.Show();

            this.Hide();
        }
        //发送验证码
        private void BtnGetCode_Click(object sender, RoutedEventArgs e)
        {
            // Only emptiness is checked here; the format of the number is left to the service.
            if (txtPhone.Text.Trim() == string.Empty)
            {
                System.Windows.MessageBox.Show("请输入正确的手机号码！");
                return;
            }
            try
            {
                // A new timer is created for each request. The button is disabled at once, so a
                // second request cannot start while the countdown runs. This timer raises Tick on
                // the thread that created it, so the handler can update controls directly.
                timer = new System.Windows.Forms.Timer();
                timer.Interval = 1000;
                timer.Tick += new EventHandler(timer_Tick);
                timer.Enabled = true;
                this.BtnGetCode.IsEnabled = false;

                HttpRequest request = new HttpRequest();
                request.Params["com"] = "VerifyCode";
                request.Params["phone"] = this.txtPhone.Text.Trim();
                // The request runs synchronously on the UI thread, so the window stops responding
                // until the reply arrives.
                string result = request.Response("http://oa.alnedor.com/api/kqyInstall.aspx");
                // A reply that starts with "failure" stops the countdown at once, resets its text
                // and re-enables the button.
                if (result.IndexOf("failure") == 0)
                {
                    timer.Enabled = false;
                    time = 120;
                    this.txtGetcode.Text = "获取短信验证码";
                    this.BtnGetCode.IsEnabled = true;
                    // An already-registered reply carries the key after its prefix. That key is
                    // stored and the wizard goes straight to FrmSecondStep, skipping the
                    // registration submit.
                    if (result.Contains("已登记"))
                    {
                        installViewModel.KeyValue = result.Replace("failure:已登记", "");
                        installViewModel.IsCanExeInstallCommand = true;
                        FrmSecondStep frm = new FrmSecondStep(this.installViewModel);
                        frm.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                        frm.Show();
                        this.Hide();
                    }
                    else
                    {
                        System.Windows.MessageBox.Show("获取验证码失败！");
                    }
                }
                else
                {
                    // Any other reply counts as success and is kept for ApplyForSubmit.
                    codePhone = result;
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("调取接口【VerifyCode】出错。错误信息" + ex.Message);
            }
        }


        private void timer_Tick(object sender, EventArgs e)
        {
            // Trace from 120: the first tick shows 120 and leaves 119, and the 120th tick shows 1
            // and leaves 0. The 121st tick then stops the timer, resets the text and re-enables
            // the button.
            if (time == 0)
            {
                timer.Enabled = false;
                time = 120;
                this.txtGetcode.Text = "获取短信验证码";
                this.BtnGetCode.IsEnabled = true;
                return;
            }
            this.txtGetcode.Text = time.ToString()+"秒";
            time--;
        }
        //向终端技术服务平台发送基本注册信息(单位名称、注册人姓名、联系方式、验证码)。
        private bool SendInfoToService()
        {
            // The fields are checked in the order unit, name, then phone with code, and only the
            // first empty one is reported.
            if (txtunit.Text.Trim() == string.Empty)
            {
                System.Windows.MessageBox.Show("单位不能为空");
                return false;
            }
            if (txtName.Text.Trim() == string.Empty)
            {
                
                System.Windows.MessageBox.Show("姓名不能为空");
                return false;
            }
            if (txtPhone.Text.Trim() == string.Empty || txtcode.Text.Trim() == string.Empty)
            {

                System.Windows.MessageBox.Show("电话号码或验证码不能为空");
                return false;
            }
            try
            {
                HttpRequest request = new HttpRequest();
                request.Params["com"] = "ApplyForSubmit";
                request.Params["phone"] = this.txtPhone.Text.Trim();
                request.Params["Code"] = codePhone;
                request.Params["VerifyCode"] = this.txtcode.Text.Trim();
                request.Params["CompanyName"] = this.txtunit.Text.Trim();
                request.Params["Name"] = this.txtName.Text.Trim();
                string result = request.Response("http://oa.alnedor.com/api/kqyInstall.aspx");
                // A reply that starts with "failure" is shown to the user without its "failure:"
                // prefix.
                if (result.IndexOf("failure") == 0)
                {
                    System.Windows.MessageBox.Show("发送信息失败！" + result.Replace("failure:", ""));
                    return false;
                }
                // Any other reply is expected to carry the key after "CustomerGuid=". Replace
                // removes that text, and FrmFinish later writes the result into the installed
                // config.
                installViewModel.KeyValue = result.Replace("CustomerGuid=", "");
                return true;
            }
            catch (Exception ex)
            {
                // Network or request errors are shown together with the interface name and count
                // as a failed registration.
                System.Windows.MessageBox.Show("调取接口【ApplyForSubmit】出错。错误信息" + ex.Message);
                return false;

            }

        }
    }
}
