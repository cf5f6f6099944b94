/*
 * Runs a password-reset dialog whose frame shows a validation-code page, then a new-password page,
 * then a success page. PageIndex tracks the step, and each Next click acts only when the current
 * page reports CanNext. The user record taken from the first page is carried into step two, where
 * the new password is stored on it and saved.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.ViewModel.Presenter;
using AlneDor.Framework.Services.Utility;
using AlneDor.Model;
using AlneDor.Config.Service;
using AlneDor.WebInterface;

namespace AlneDor.Main
{
    /// <summary>
    /// FrmEditPassWord.xaml 的交互逻辑
    /// </summary>
    public partial class FrmEditPassWord : Window
    {
        public FrmEditPassWord()
        {

            InitializeComponent();
          
            this.DataContext = new LoginViewModel();
            _SendValidateCode = new SendValidateCode();
            this.MainFrame.Navigate(_SendValidateCode);
            // Step 1 means the validation page is showing, and each accepted Next adds one.
            this.PageIndex = 1;
        }

        public int PageIndex { get; set; }

        public BsUser UserInfo { get; set; }

        private SendValidateCode _SendValidateCode;
        private SetPassword _SetPassword;

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            if (this.PageIndex == 1)
            {
                if (_SendValidateCode.CanNext)
                {
                    UserInfo = _SendValidateCode.UserInfo;
                    _SetPassword = new SetPassword();
                    this.MainFrame.Navigate(_SetPassword);
                    this.PageIndex += 1;
                }
            }
            else if (this.PageIndex == 2)
            {
                if (_SetPassword.CanNext)
                {
                    UserInfo.Password = Security.MD5_Encrypt(_SetPassword.Password);
                    // If the save returns false, nothing changes and the dialog stays on step two
                    // so Next can be pressed again.
                    if (DBClientService.Update(UserInfo))
                    {
                        this.MainFrame.Navigate(new SetPasswordSuccess(UserInfo.Code));
                        // PageIndex stays 2 after success, so hiding Next is what prevents a
                        // second save.
                        this.btnNext.Visibility = Visibility.Collapsed;
                    }
                }
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Closes a window shown with ShowDialog and returns false to the caller.
            this.DialogResult = false;
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }
    }
}
