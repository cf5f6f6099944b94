/*
 * A reminder popup that stays on top of the main window and sits near its bottom-right corner.
 * Callers use the two static methods, which build and place the window on the UI thread. Closing
 * an affair reminder marks its record as handled and publishes a refresh message; closing a
 * patient reminder (ID 0) only closes the window.
 */
using System;
using System.Windows;
using System.Windows.Input;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.Client.Base.BaseForm
{
    /// <summary>
    /// FrmRemindShow.xaml 的交互逻辑
    /// </summary>
    public partial class FrmRemindShow : Window
    {
        /// <summary>
        /// 取到的是提示记录的id
        /// </summary>
        public int ID { get; set; }
        private void Window_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, so the check guards it.
            if (sender is Window && e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        /// <summary>
        /// Private, so windows come only from Show or PatientRemindShow, and each is owned by the
        /// main window.
        /// </summary>
        private FrmRemindShow()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            Topmost = true;
        }
        private void btnClose_Click(object sender, EventArgs e)
        {
            // Only an affair reminder has an affair (ID); a patient reminder (ID 0) just closes.
            if (ID > 0)
            {
                // The record is read, flagged as handled (LsState true) and written back. Then an
                // empty string is published under the topic FrmMyAffairsViewModel-Refresh.
                MyAffairs modelByID = DBClientService.GetModelByID<MyAffairs>(ID);
                modelByID.LsState = true;
                DBClientService.Update(modelByID);
                EventAggregator.Default.Publish<string>("", "FrmMyAffairsViewModel-Refresh");
            }
            this.Close();
        }
        public static void Show(int Id, string messageBoxText, string time)
        {
            Action action = delegate
            {
                Window wnd = Application.Current.MainWindow;
                // With no main window, nothing is shown.
                if (wnd != null)
                {
                    FrmRemindShow win = new FrmRemindShow { MessageBoxText = messageBoxText,ID=Id,TextTime=time };
                    // When the main window is maximized or minimized, the popup is placed from the
                    // screen work area. With a 1920-wide work area and a 300-wide popup, Left =
                    // 1920 - 300 - 5 = 1615.
                    if (wnd.WindowState == WindowState.Maximized || wnd.WindowState == WindowState.Minimized)
                    {
                        win.Left = SystemParameters.WorkArea.Width - win.Width - 5;
                        win.Top = SystemParameters.WorkArea.Height - win.Height - 5;
                    }
                    else if (wnd.WindowState == WindowState.Normal)
                    {
                        // For a normal main window at Left 100 and 800 wide, Left = 100 + 800 -
                        // 300 - 5 = 595.
                        win.Left = wnd.Left + wnd.ActualWidth - win.Width - 5;
                        win.Top = wnd.Top + wnd.ActualHeight - win.Height - 5;
                    }
                    win.Show();
                }
            };
            // Invoke runs synchronously on the UI thread, so background callers can show the popup
            // and wait until it is shown.
            Application.Current.Dispatcher.Invoke(action);
        }

        /// <summary>
        /// 显示病人提醒(例如有病人发给你)
        /// </summary>
        /// <param name="messageBoxText"></param>
        public static void PatientRemindShow(string messageBoxText,string title= "您有新的病人！")
        {
            Action action = delegate
            {
                Window wnd = Application.Current.MainWindow;
                if (wnd != null)
                {
                    // ID 0 makes the close button skip the database update.
                    FrmRemindShow win = new FrmRemindShow { MessageBoxText = messageBoxText, ID = 0, TextTime = "",WindowTitle=title };
                    if (wnd.WindowState == WindowState.Maximized || wnd.WindowState == WindowState.Minimized)
                    {
                        win.Left = SystemParameters.WorkArea.Width - win.Width - 5;
                        win.Top = SystemParameters.WorkArea.Height - win.Height - 5;
                    }
                    else if (wnd.WindowState == WindowState.Normal)
                    {
                        win.Left = wnd.Left + wnd.ActualWidth - win.Width - 5;
                        win.Top = wnd.Top + wnd.ActualHeight - win.Height - 5;
                    }
                    win.Show();
                }
            };
            Application.Current.Dispatcher.Invoke(action);
        }
        /// <summary>
        /// Write-only setters go straight to XAML elements. These already exist because the
        /// constructor ran InitializeComponent before the object initializer.
        /// </summary>
        public string MessageBoxText { set { textblock.Text = value; } }
        public string TextTime { set { textTime.Text = value; } }
        public string WindowTitle { set { tbkCaption.Text = value; } }
    }
}
