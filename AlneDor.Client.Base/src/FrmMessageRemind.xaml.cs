/*
 * Shows a small notice near the bottom-right corner of the main window or of the screen that
 * closes itself, plays a sound when it loads and appends its text to MessageLog.log. Each Show
 * overload calls ShowMethod, which creates the window on its own STA thread with its own
 * dispatcher, so the notice runs apart from the main UI thread. That dispatcher shuts down when
 * the window closes. A DispatcherTimer started in the constructor closes the window after the
 * interval, two seconds by default, and hovering over the notice pauses it.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using AlneDor.Utilities;
using System.Threading.Tasks;
using System.Threading;
using AlneDor.Config;

namespace AlneDor.Client.Base
{
    /// <summary>
    ///消息提醒窗口
    /// </summary>
    public partial class FrmMessageRemind : Window
    {
        /// <summary>
        /// Used by the constructor and by the Show overloads that take no interval.
        /// </summary>
        static TimeSpan defaultInterval = TimeSpan.FromSeconds(2);
        /// <summary>
        /// Created with the window, so it belongs to the dispatcher of the thread that builds the
        /// window and ticks there.
        /// </summary>
        private DispatcherTimer tm = new DispatcherTimer();

        private FrmMessageRemind()
        {
            this.InitializeComponent();
            // The timer starts here, before ShowMethod's object initializer sets Interval, so a
            // custom interval is applied to a timer that is already running.
            this.Init();
            this.Loaded+=new RoutedEventHandler(FrmMessageRemind_Loaded);
        }

        void FrmMessageRemind_Loaded(object sender, RoutedEventArgs e)
        {
            // The sound plays on every Loaded event. The resource is read from the
            // AlneDor.Client.Resources assembly.
            System.Windows.Resources.StreamResourceInfo sri = Application.GetResourceStream(new Uri("/AlneDor.Client.Resources;Component/Resources/Sounds/kaipin.wav", UriKind.Relative));
            System.Media.SoundPlayer soundPlayers = new System.Media.SoundPlayer();
            soundPlayers.Stream = sri.Stream;
            // SoundPlayer.Play plays asynchronously, so loading the window does not wait for the
            // sound.
            soundPlayers.Play();
        }

        private void Init()
        {
            this.InitVariable();
        }

        /// <summary>
        /// 初始化变量
        /// </summary>
        private void InitVariable()
        {
            tm.Tick += new EventHandler(tm_Tick);
            tm.Interval = defaultInterval;
            tm.Start();
        }

        #region 属性
        /// <summary>
        /// 提示文本
        /// </summary>
        /// <value>The message box text.</value>
        public string MessageBoxText
        {
            set
            {
                this.tbkMessageBoxText.Text = value;
            }
        }

        /// <summary>
        /// 标题
        /// </summary>
        /// <value>The caption.</value>
        public string Caption
        {
            set
            {
                this.tbkCaption.Text = value;
            }
        }

        /// <summary>
        /// 自动关闭时间间隔
        /// </summary>
        /// <value>The interval.</value>
        public TimeSpan Interval
        {
            set
            {
                this.tm.Interval = value;
            }
        }
        #endregion

        #region 自定义事件

        //关闭按钮
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            tm.Stop();
            this.Close();
        }

        //时间关闭
        private void tm_Tick(object sender, EventArgs e)
        {
            // Stopping the timer right after closing makes the tick act only once.
            this.Close();
            tm.Stop();
        }

        #endregion

        private static void ShowMethod(string messageBoxText, string caption, TimeSpan interval)
        {
            // In test mode nothing is shown and nothing is logged.
            if (UserProfiles.IsProcessTestMode)
            {
                return;
            }
            
            Thread wpfThrad = new Thread(() =>
            {
                double mainWindowLeft = 0;
                double mainWindowTop = 0;
                double mainWindowActualWidth = 0;
                double mainWindowActualHeight = 0;
                WindowState mainWindowState = WindowState.Normal;
                // The main window belongs to the main UI thread, so its position and state are
                // read through that thread's dispatcher. Invoke waits, so the values are set
                // before they are used below. If there is no main window, they stay zero and the
                // state stays Normal.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    Window mainWindow = Application.Current.MainWindow;
                    if (mainWindow != null)
                    {
                        mainWindowLeft = mainWindow.Left;
                        mainWindowTop = mainWindow.Top;
                        mainWindowActualWidth = mainWindow.ActualWidth;
                        mainWindowActualHeight = mainWindow.ActualHeight;
                        mainWindowState = mainWindow.WindowState;
                    }
                }));
                FrmMessageRemind frmMessageRemind = new FrmMessageRemind() { MessageBoxText = messageBoxText, Caption = caption, Interval = interval };
                // When the main window is maximized or minimized, the notice sits 5 units in from
                // the bottom-right of the work area; otherwise it sits 5 in from the main window's
                // bottom-right corner. Example: a main window with Left 100 and ActualWidth 800
                // and a notice with Width 300 give Left = 100 + 800 - 300 - 5 = 595.
                if (mainWindowState == WindowState.Maximized || mainWindowState == WindowState.Minimized)
                {
                    frmMessageRemind.Left = SystemParameters.WorkArea.Width - frmMessageRemind.Width - 5;
                    frmMessageRemind.Top = SystemParameters.WorkArea.Height - frmMessageRemind.Height - 5;
                }
                else if (mainWindowState == WindowState.Normal)
                {
                    frmMessageRemind.Left = mainWindowLeft + mainWindowActualWidth - frmMessageRemind.Width - 5;
                    frmMessageRemind.Top = mainWindowTop + mainWindowActualHeight - frmMessageRemind.Height - 5;
                }
                // The handler runs on this thread, so CurrentDispatcher is the one started below.
                // Shutting it down ends Dispatcher.Run and lets the thread finish.
                frmMessageRemind.Closed += (s, e) => System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvokeShutdown(DispatcherPriority.Background);
                frmMessageRemind.Show();
                // Blocks this thread and pumps its messages until the shutdown above.
                System.Windows.Threading.Dispatcher.Run();
            });
            wpfThrad.SetApartmentState(ApartmentState.STA);
            // As a foreground thread, it keeps the process alive until the notice closes.
            wpfThrad.IsBackground = false;
            wpfThrad.Start();
            // The log line is written on a pool task, so it runs independently of the notice
            // thread and the caller; the text is passed in as the task state.
            Task t = Task.Factory.StartNew((obj) =>
            {
                new Document().SaveLog(string.Format("{0}:{1} \r\n", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), (obj as string)), AppDomain.CurrentDomain.BaseDirectory + "MessageLog.log");
            }, messageBoxText);
           
        }

        /// <summary>
        /// 显示消息提醒窗口
        /// </summary>
        /// <param name="messageBoxText">消息内容</param>
        public static void Show(string messageBoxText)
        {
            ShowMethod(messageBoxText, null, defaultInterval);
        }

        /// <summary>
        /// 显示消息提醒窗口
        /// </summary>
        /// <param name="messageBoxText">消息内容</param>
        /// <param name="interval">自动关闭时间间隔</param>
        public static void Show(string messageBoxText, TimeSpan interval)
        {
            ShowMethod(messageBoxText, null, interval);
        }

        /// <summary>
        /// 显示消息提醒窗口
        /// </summary>
        /// <param name="messageBoxText">消息内容</param>
        /// <param name="caption">标题</param>
        public static void Show(string messageBoxText, string caption)
        {
            ShowMethod(messageBoxText, caption, defaultInterval);
        }

        /// <summary>
        /// 显示消息提醒窗口
        /// </summary>
        /// <param name="messageBoxText">消息内容</param>
        /// <param name="caption">标题</param>
        /// <param name="interval">自动关闭时间间隔</param>
        public static void Show(string messageBoxText, string caption, TimeSpan interval)
        {
            ShowMethod(messageBoxText, caption, interval);
        }
        //打开日志文件
        private void Label_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Opens the log file through the shell, passing the base directory as the argument
            // string.
            System.Diagnostics.Process.Start(AppDomain.CurrentDomain.BaseDirectory+"MessageLog.log",AppDomain.CurrentDomain.BaseDirectory);
        }

        private void DW1_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hovering stops the countdown. Leaving starts it again from a full interval, so the
            // notice closes one interval after the pointer leaves.
            tm.Stop();
        }

        private void DW1_MouseLeave(object sender, MouseEventArgs e)
        {
            tm.Start();
        }





    }
}
