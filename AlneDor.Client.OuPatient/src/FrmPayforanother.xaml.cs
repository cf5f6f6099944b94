/*
 * A dialog that passes the OK click to its view model and closes with a true dialog result only
 * when the view model then reports IsNext. It also runs an SMS verification countdown. The verify
 * button sends a code to the phone number, stores the returned code in the view model, shows the
 * code box in place of the password box, and starts a one-second timer. The timer counts the
 * shared time field down and then undoes all of those changes. A send failure undoes them at once.
 * Closing the window stops and disposes the timer.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.Config;
using AlneDor.Model.Parameter;
using AlneDor.ViewModel.OuPatient;
using System;
using AlneDor.Client.Base;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// FrmPayForAnother.xaml 的交互逻辑
    /// </summary>
    public partial class FrmPayForAnother : Window
    {
        private System.Windows.Forms.Timer timer = null;
        /// <summary>
        /// Seconds left in the countdown. It is reset to 120 whenever the countdown ends or sending
        /// fails, so each new request starts from the full count.
        /// </summary>
        private int time = 120;
        private DeductionIntergralViewModel vm;

        public FrmPayForAnother()
        {
            InitializeComponent();
            this.DataContext = vm = new DeductionIntergralViewModel();
        }

        void Btn_OK_Click(object sender, RoutedEventArgs e)
        {
            this.vm.BtnOKClickCommand.Execute(sender);
            // IsNext is read after the command has run, so the command decides whether the dialog
            // ends. When it is false the window stays open for correction.
            if (vm.IsNext)
            {
                this.DialogResult = true;
                this.Close();
            }
        }

        /// <summary>
        /// 关闭窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

      
        private void txtCardNo_KeyUp(object sender, KeyEventArgs e)
        {
            //取消enter键的冒泡，每次按enter确认键，都会出现"FrmRegPatient,你有新的病人登记！"的提示
            if (e.Key == Key.Return)
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// 验证码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnVerifyCode_Click(object sender, RoutedEventArgs e)
        {
            // A new timer is made on each click. The button is disabled until the countdown ends
            // or sending fails, and both paths stop the old timer, so only one countdown runs at a
            // time.
            timer = new System.Windows.Forms.Timer();
            timer.Interval = 1000;
            timer.Tick += new EventHandler(timer_Tick);
            timer.Enabled = true;
            btnVerifyCode.IsEnabled = false;
            txtverifyCode.Visibility = Visibility.Visible;
            txtPassWord.Visibility = Visibility.Hidden;
            try
            {
                vm.verifyCode = SendMessageHelper.SendMessage(txtPhone.Text);
            }
            catch (System.Exception ex)
            {
                // Every change made above is undone and the stored code is cleared, so the user
                // can ask again straight away.
                FrmMessageRemind.Show(ex.Message);
                timer.Enabled = false;
                time = 120;
                vm.verifyCode = "";
                tbverifyCode.Text = "获取验证码";
                btnVerifyCode.IsEnabled = true;
                txtverifyCode.Visibility = Visibility.Hidden;
                txtPassWord.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// 验证码计时器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer_Tick(object sender, EventArgs e)
        {
            // The label reads 120秒 on the first tick and 1秒 on the 120th, when time reaches 0. The
            // 121st tick takes this branch, so the button is locked for about 121 seconds.
            if (time == 0)
            {
                timer.Enabled = false;
                time = 120;
                tbverifyCode.Text = "获取验证码";
                vm.verifyCode = "";
                btnVerifyCode.IsEnabled = true;
                txtverifyCode.Visibility = Visibility.Hidden;
                txtPassWord.Visibility = Visibility.Visible;
            }
            else
            {
                tbverifyCode.Text = time + "秒";
                time--;
            }
        }

        /// <summary>
        /// The timer is stopped and unhooked first, so no tick can touch the controls of a closed
        /// window.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            if (timer != null)
            {
                timer.Enabled = false;
                timer.Tick -= timer_Tick;
                timer.Dispose();
                timer = null;
            }
            base.OnClosed(e);
        }

    }
}
