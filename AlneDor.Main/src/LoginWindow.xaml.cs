/*
 * Runs the login window. The constructor binds a LoginViewModel that holds this window and gets
 * OpenMainWindow as its OpenAction. OpenMainWindow can first set up a chat engine and log on to a
 * server, which happens when the IsEnableConversation app setting is "1"; only then does it show
 * MainWindow. On Loaded, five controls are put in a fixed order, and the Enter key walks that
 * order, clicking buttons and moving focus forward with wrap-around. closeFlag decides whether
 * closing this window asks before the process exits.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Media3D;
using ESPlus.Application.Basic;
using AlneDor.Config;
using AlneDor.Client.Base;
using AlneDor.Config.Common;

namespace AlneDor.Main
{
    public partial class LoginWindow : Window
    {
        /// <summary>
        /// Ordered focus chain used by Enter navigation; it is rebuilt on Loaded, so KeyUp before
        /// then returns early through its empty-list guard.
        /// </summary>
        private List<FrameworkElement> lstFElement = new List<FrameworkElement>();
        /// <summary>
        /// Stays true while closing this window should ask for confirmation; OpenMainWindow sets it
        /// false just before showing the main window.
        /// </summary>
        private bool closeFlag = true;

        public LoginWindow()
        {
            this.InitializeComponent();
             
            ViewModel.Presenter.LoginViewModel Model = null;
            Model = new ViewModel.Presenter.LoginViewModel()
            {
                LoginWindow = this,
                OpenAction = OpenMainWindow,
            };
            this.DataContext = Model;
           // Initial focus is set in Loaded because a control cannot take keyboard focus before
           // the window is shown.
           this.Loaded += LoginWindow_Loaded;
          

        }


        void LoginWindow_Loaded(object sender, RoutedEventArgs e)
        {
            lstFElement = new List<FrameworkElement>();
            lstFElement.Add(cbxName);
            lstFElement.Add(pbxPwd);
            lstFElement.Add(cbxViewName);
            lstFElement.Add(btnLogin);
            lstFElement.Add(btnCancel);
            if (lstFElement.Count > 0)
            {
                lstFElement.FirstOrDefault().Focus();
            }
        }


        void OpenMainWindow()
        {
            MainWindow w = null;
            // Only the exact value "1" enables the chat logon; a missing key or any other value
            // takes the plain branch below.
            if (System.Configuration.ConfigurationManager.AppSettings["IsEnableConversation"] == "1")
            {
                string maxLength = AlneDor.Config.Common.Utils.GetSystemSetting("MaxLengthOfUserID");
                // These parses run outside the try block, so a MaxLengthOfUserID that is not a
                // number from 0 to 255 throws from here.
                ESPlus.GlobalUtil.SetMaxLengthOfUserID(byte.Parse(maxLength.Trim()));
                // 10 * 1024 * 1024 = 10,485,760 bytes.
                ESPlus.GlobalUtil.SetMaxLengthOfMessage(10 * 1024 * 1024);
                OMCS.GlobalUtil.SetMaxLengthOfUserID(byte.Parse(maxLength.Trim()));
                Oraycn.MFile.GlobalUtil.SetAuthorizedUser("FreeUser", "");
                ChatEngine.RapidPassiveEngine = ESPlus.Rapid.RapidEngineFactory.CreatePassiveEngine();
                // The main window is created before logon because it is passed as the last
                // argument of Initialize.
                w = new MainWindow();
                LogonResult lr = LogonResult.Failed;
                try
                {
                    string serverIP = AlneDor.Config.Common.Utils.GetSystemSetting("ESFServerIP");
                    string serverPort = AlneDor.Config.Common.Utils.GetSystemSetting("ESFPort");
                    // A ThirdUserCode that is blank after trimming, such as "  ", falls back to
                    // UserCode.
                    string userId = UserProfiles.ThirdUserCode.Trim() == string.Empty ? UserProfiles.UserCode : UserProfiles.ThirdUserCode.Trim();
                    // A port setting that fails int.Parse, like a failed connection, is caught
                    // below and reported with the exception text.
                    lr = ChatEngine.RapidPassiveEngine.Initialize(userId,
                        "", serverIP.Trim(), int.Parse(serverPort.Trim()),w).LogonResult;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format("连接服务器失败。{0}",ex.Message));
                    // Returning leaves the login window open with closeFlag still true, so the
                    // user can retry.
                    return;
                }
                // Failed and HadLoggedOn abort with their own messages; any other result goes on
                // to show the main window.
                if (lr == LogonResult.Failed) { MessageBox.Show("用户名或密码错误！"); return; }
                if (lr == LogonResult.HadLoggedOn) { MessageBox.Show("已经在其它地方登陆！"); return; }
            }
            else
            {
                w = new MainWindow();
            }

            // The login window is not closed here, and closeFlag is cleared first so closing it
            // later skips the exit prompt.
            System.Windows.Application.Current.MainWindow = w;
            this.closeFlag = false;
            w.Show();
        }

        private void close_Click(object sender, RoutedEventArgs e)
        {
             bool? b = Client.Base.FrmMessageBox.ShowDialog("您确定要退出吗？", "系统提示");
             // Only an explicit true from the dialog exits; false or null keeps the app running.
             if (b.HasValue && b.Value)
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
            if (sender is Window)
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                    this.DragMove();
            }
        }

        private void ToggleButton_Checked_1(object sender, RoutedEventArgs e)
        {
            DoubleAnimation ani = new DoubleAnimation();
            ani.Duration = new Duration(TimeSpan.FromSeconds(0.5));
            ani.To = 180;
            // No From value is set, so the rotation starts from the current angle and a toggle
            // during the half-second animation turns back smoothly.
            axr.BeginAnimation(AxisAngleRotation3D.AngleProperty, ani);
        }

        private void ToggleButton_Unchecked(object sender, RoutedEventArgs e)
        {
            DoubleAnimation ani = new DoubleAnimation();
            ani.Duration = new Duration(TimeSpan.FromSeconds(0.5));
            ani.To = 0;
            axr.BeginAnimation(AxisAngleRotation3D.AngleProperty, ani);
        }

        private void loginwindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.closeFlag)
            {
                bool? b = Client.Base.FrmMessageBox.ShowDialog("您确定要退出吗？", "系统提示");
                if (b.HasValue && b.Value)
                {
                    Environment.Exit(0);
                }
                else
                {
                    // Declining the prompt cancels the close and keeps the login window open.
                    e.Cancel = true;
                }
            }
        }

        private void loginwindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (this.lstFElement == null || this.lstFElement.Count == 0)
                    return;
                // Focus can sit on a part inside a control's template, so a match through
                // TemplatedParent also counts as that control.
                var focusedElement = FocusManager.GetFocusedElement(this);
                var element = lstFElement.FirstOrDefault(f => f == focusedElement
                   || (focusedElement is FrameworkElement && f == (focusedElement as FrameworkElement).TemplatedParent));
                if (element != null)
                {
                    if (element is Button)
                    {
                        var btn = element as Button;
                        // After the button is clicked, focus still moves on to the next element in
                        // the chain.
                        btn.PerformClick();

                    }
                    var nIndex = lstFElement.IndexOf(element);
                    // Wrap-around: from btnCancel at index 4 of 5, focus goes back to cbxName at
                    // index 0.
                    if (nIndex < lstFElement.Count - 1)
                    {
                        element = lstFElement[nIndex + 1];
                    }
                    else
                    {
                        element = lstFElement[0];
                    }
                    element.Focus();
                    if (element is PasswordBox)
                    {
                        PasswordBox pb = element as PasswordBox;
                        if (pb.Password == null)
                        {
                            pb.Password = string.Empty;
                        }
                        // Selecting the whole password lets typing replace it.
                        pb.SelectAll();
                    }
                }
                else
                {
                    // 默认指向第一项
                    element = lstFElement.FirstOrDefault();
                    element.Focus();
                }
            }
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // The dialog is modal and blocks the login window until it closes.
            FrmEditPassWord editPassWord = new FrmEditPassWord();          
            editPassWord.ShowDialog();
        }


    }
}
