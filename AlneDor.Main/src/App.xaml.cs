/*
 * Sets up the WPF application before the main window appears. The constructor subscribes six
 * Startup handlers, which run in the order they were added: a single-instance check, an update
 * check, data-service setup, select-all behaviour for every TextBox, a default animation frame
 * rate, and an OS version check. The update and data-service steps catch their own exceptions and
 * show them, so a failure there does not stop the later handlers. An unhandled exception on the UI
 * thread is shown in an error window and marked handled, so the application keeps running.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Windows.Controls;
using Microsoft.Win32;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Toolkit;
using AlneDor.Main.Controls;

namespace AlneDor.Main
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Held in a field so the named mutex stays owned for as long as the process lives, which
        /// lets a second launch see the name as taken.
        /// </summary>
        private Mutex mutex;

        /// <summary>
        /// 完成当前应用程序对象的初始化。
        /// </summary>
        public App()
        {
            //程序启动事件  
            this.Startup += new StartupEventHandler(App_Startup);
            // The update check runs after the single-instance check, so a second copy exits before
            // it can start an update.
            this.Startup += new StartupEventHandler(App_UpdateStartup);
            this.Startup += new StartupEventHandler(App_InitStartup);
            this.Startup += new StartupEventHandler(App_TextBoxSelectAllStartup);
            this.Startup += new StartupEventHandler(App_FrameStartup);
            this.Startup += new StartupEventHandler(App_InitLocalConfigurationStartup);

            // Covers only exceptions raised on the UI dispatcher, not exceptions on other threads.
            Application.Current.DispatcherUnhandledException += new System.Windows.Threading.DispatcherUnhandledExceptionEventHandler(ApplicationCurrent_DispatcherUnhandledException);


        }


        void ApplicationCurrent_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            FrmShowError.Show(e.Exception);
            // Setting Handled stops WPF from ending the application after the error window is
            // shown.
            e.Handled = true;
        }

        void App_Startup(object sender, StartupEventArgs e)
        {
            bool ret;
            // ret is true only when this call created the mutex. If another running process
            // already holds the same name, ret is false.
            mutex = new Mutex(true, "AlneDor.Main.Name", out ret);
            if (!ret)
            {
                AlneDor.Toolkit.MessageBox.Show("本系统正在运行中，请不要多次运行！请看下方任务栏","",MessageBoxButton.OK, MessageBoxImage.Asterisk);

                // Exit ends the process at once, so the Startup handlers after this one never run
                // for the duplicate instance.
                System.Environment.Exit(0);
            }
        }
        /// <summary>
        /// Changes the default DesiredFrameRate of every Timeline to 20 frames per second. An
        /// animation that sets its own rate keeps that rate.
        /// </summary>
        void App_FrameStartup(object sender, StartupEventArgs e)
        {
            //动画帧频设置
            Timeline.DesiredFrameRateProperty.OverrideMetadata(
                    typeof(Timeline),
                    new FrameworkPropertyMetadata { DefaultValue = 20 });
        }

        void App_UpdateStartup(object sender, StartupEventArgs e)
        {
            try
            {
                Window winMain = new Window();
                AutoUpdater.CheckUpdate();
            }
            catch (Exception exp)
            {
                // The message and stack trace are shown, and startup then goes on to the next
                // handler.
                FrmShowError.Show("系统更新出现异常", exp.Message + "\r\n" + exp.StackTrace, "系统信息");
            }
        }

        void App_InitStartup(object sender, StartupEventArgs e)
        {
            try
            {
                Config.Service.LoginServices.InitQueryable();
            }
            catch (Exception exp)
            {
                FrmShowError.Show("系统数据服务初始化出现异常", exp.Message + "\r\n" + exp.StackTrace, "系统信息");
            }
        }


        void App_InitLocalConfigurationStartup(object sender, StartupEventArgs e)
        {
            try
            {
                Version win = System.Environment.OSVersion.Version;
                if ((win.Major == 5 && win.Minor == 0) || //Windows 2000
                   (win.Major == 5 && win.Minor == 1) || //Windows XP
                   (win.Major == 5 && win.Minor == 2) || //Windows Server 2003
                   (win.Major == 6 && win.Minor == 0) || //Windows Vista, Windows Server 2008
                   (win.Major == 6 && win.Minor == 1) || //Windows 7, Windows Server 2008 R2
                   win.CompareTo(new Version("6.2")) >= 0  //Windows 8, Windows Server R2 Pre-release
                   )
                {
                }
            }
            catch (Exception)
            {
            }
        }




        /// <summary>
        /// 全局启用TextBox点击后全选 - 初始化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void App_TextBoxSelectAllStartup(object sender, StartupEventArgs e)
        {
            // 实现页面中焦点的选中效果
            EventManager.RegisterClassHandler(typeof(TextBox), UIElement.PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler(SelectivelyIgnoreMouseButton));
            // The mouse-down handler gives an unfocused box focus without a click, so the full
            // selection made here is not replaced by a caret at the click point.
            EventManager.RegisterClassHandler(typeof(TextBox), UIElement.GotKeyboardFocusEvent, new RoutedEventHandler(SelectAllText));
            // A double-click also selects all text, instead of the single word a TextBox would
            // normally select.
            EventManager.RegisterClassHandler(typeof(TextBox), Control.MouseDoubleClickEvent, new RoutedEventHandler(SelectAllText));
        }

        /// <summary>
        /// 编辑框焦点获得时,点击会自动全选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectivelyIgnoreMouseButton(object sender, MouseButtonEventArgs e)
        {
            // If the click source is not a UIElement, for example a text element, dep is null and
            // the click gets its normal behaviour.
            DependencyObject dep = e.OriginalSource as UIElement;

            // Walks up the visual tree from the inner element that was hit to the TextBox that
            // owns it. If the walk reaches the root without finding one, dep ends as null.
            while ((dep != null) && !(dep is TextBox))
            {
                dep = VisualTreeHelper.GetParent(dep);
            }

            if (dep != null)
            {
                TextBox textBox = (TextBox)dep;
                if (!textBox.IsKeyboardFocusWithin)
                {
                    textBox.Focus();
                    // Marking the click handled stops the TextBox's own mouse handling, which
                    // would place the caret and clear the selection made when focus arrived.
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// 编辑框全选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectAllText(object sender, RoutedEventArgs e)
        {
            // Selects text only when the event came from the TextBox itself, not from a child
            // element.
            TextBox textBox = e.OriginalSource as TextBox;
            if (textBox != null)
                textBox.SelectAll();
        }
    }
}
