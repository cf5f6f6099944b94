/*
 * Drives the login window: binds a fresh LoginViewModel, lets the user drag, minimize or
 * confirm-exit the borderless window, and makes Enter move focus through a fixed sequence of
 * fields. The sequence list is filled in Loaded and read by the KeyUp handler, so Enter before
 * loading finds an empty list and does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.ViewModel.Presenter;

namespace AlneDor.MainWindow
{
    public partial class LoginWindow : Window
    {
        /// <summary>
        /// Order here defines the Enter-key focus cycle: name, password, view name, login, cancel.
        /// </summary>
        List<FrameworkElement> lstFElement = new List<FrameworkElement>();

        public LoginWindow()
        {
            InitializeComponent();
            LoginViewModel loginViewModel=null;

            loginViewModel = new LoginViewModel();
            
            this.DataContext = loginViewModel;

            this.Loaded += new RoutedEventHandler(LoginWindow_Loaded);
        }

        void LoginWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Rebuilt on every Loaded so a repeat load does not duplicate entries.
            lstFElement = new List<FrameworkElement>();

            lstFElement.Add(this.cbxName);
            lstFElement.Add(this.pbxPwd);
            lstFElement.Add(this.cbxViewName);
            lstFElement.Add(this.btnLogin);
            lstFElement.Add(this.btnCancel);

            if (lstFElement.Count > 0)
            {
                // The name box gets initial focus.
                lstFElement.FirstOrDefault().Focus();
            }
        }

        private void close_Click(object sender, RoutedEventArgs e)
        {
            bool? isConfirm = FrmMessageBox.ShowDialog("您确定要退出吗？", "系统提示");
            // Exit happens only on an explicit true; false or null (dialog dismissed) keeps the
            // window open.
            if (isConfirm.GetValueOrDefault() && isConfirm.HasValue)
            {
                Environment.Exit(0);
            }
        }

        private void mini_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is Window && e.LeftButton == MouseButtonState.Pressed)
            {
                // DragMove needs the left button held down, which is why the button state is
                // checked.
                this.DragMove();
            }
        }

        private void loginwindow_KeyUp(object sender, KeyEventArgs e)
        {
            //解决回车切换到下一个空间的快捷键冲突问题，点击登录或者出错时，回车下一个空间再切换应用程序嵌套赋值成null问题
            if (e.Key == Key.Return)
            {
                if (lstFElement == null || lstFElement.Count == 0)
                {
                    return;
                }

                IInputElement focusedElement = FocusManager.GetFocusedElement(this);

                // Focus may sit on an element inside a control's template, so an element whose
                // TemplatedParent is in the list also counts as a match.
                FrameworkElement mElement = lstFElement.FirstOrDefault(f => f == focusedElement || (focusedElement is FrameworkElement) && f == (focusedElement as FrameworkElement).TemplatedParent);

                if (mElement != null)
                {
                    int idx = lstFElement.IndexOf(mElement);
                    // Wraps around: from btnCancel (index 4 of 5) focus moves to index 0, the name
                    // box.
                    if (idx < lstFElement.Count - 1)
                    {
                        mElement = lstFElement[idx + 1];
                    }
                    else
                    {
                        mElement = lstFElement[0];
                    }

                    mElement.Focus();
                    if (mElement is PasswordBox)
                    {
                        PasswordBox mPasswordBox = mElement as PasswordBox;
                        if (mPasswordBox.Password == null)
                        {
                            mPasswordBox.Password = string.Empty;
                        }
                        // Selecting the whole password means the next keystrokes replace it
                        // instead of appending.
                        mPasswordBox.SelectAll();
                    }
                }
                else
                {
                    // When focus is outside the list, Enter sends it back to the first field.
                    mElement = lstFElement.FirstOrDefault();
                    mElement.Focus();
                }
            }
        }
    }
}
