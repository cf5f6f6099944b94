/*
 * Runs a two-step password-change wizard in a window whose MainFrame shows a SendValidateCode
 * page, then a SetPassword page, then a success page. PageIndex records the current step, and
 * btnNext_Click branches on it and advances only when that page reports CanNext. The user taken
 * from the first page is kept in UserInfo, given an MD5 hash of the new password and saved through
 * DBClientService.Update.
 */
namespace AlneDor.MainWindow
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    using AlneDor.ViewModel.Presenter;
    using AlneDor.Model;
    using AlneDor.Framework.Services.Utility;
    using AlneDor.Config.Service;

    /// <summary>
    /// 修改登录密码界面
    /// </summary>
    public partial class FrmEditPassWord : Window
    {
        private int _PageIndex = 0;
        private BsUser _UserInfo;
        //页面集合
        SendValidateCode _SendValidateCode = null;
        SetPassword _SetPassword = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        public FrmEditPassWord()
        {
            InitializeComponent();
            this.DataContext = new LoginViewModel();
            _SendValidateCode = new SendValidateCode();
            MainFrame.Navigate(_SendValidateCode);

            // Step 1 matches the validate-code page opened above, so the first click of
            // btnNext_Click queries _SendValidateCode.
            PageIndex = 1;
        }

        #region 属性

        /// <summary>
        /// 页面索引
        /// </summary>
        public int PageIndex
        {
            get { return _PageIndex; }
            set { _PageIndex = value; }
        }

        /// <summary>
        /// 用户实体
        /// </summary>
        public BsUser UserInfo
        {
            get { return _UserInfo; }
            set { _UserInfo = value; }
        }

        #endregion

        #region 事件

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            if (PageIndex == 1)
            {
                if (_SendValidateCode.CanNext)
                {
                    UserInfo = _SendValidateCode.UserInfo;
                    _SetPassword = new SetPassword();
                    MainFrame.Navigate(_SetPassword);

                    PageIndex += 1;
                }
            }
            else if (PageIndex == 2)
            {
                if (_SetPassword.CanNext)
                {
                    // The stored password is the MD5 result, not the typed text. If Update returns
                    // false, the window stays on this step and another click tries the save again.
                    UserInfo.Password = Security.MD5_Encrypt(_SetPassword.Password);
                    if (DBClientService.Update(UserInfo))
                    {
                        MainFrame.Navigate(new SetPasswordSuccess(UserInfo.Code));
                        // PageIndex stays 2, so hiding the button is what stops another click from
                        // saving again.
                        btnNext.Visibility = Visibility.Hidden;
                    }
                }
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, so presses of other buttons are
            // ignored.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }
        #endregion
    }
}
