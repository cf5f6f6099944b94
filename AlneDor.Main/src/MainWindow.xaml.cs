/*
 * Acts as the application's borderless main window. It binds to shared view models and handles its
 * own title-bar behaviour: dragging, minimizing, maximize/restore toggling, and closing after a
 * confirmation. It implements ICustomizeHandler, so custom messages can arrive on any thread.
 * Consultation invitations are moved to the UI thread and shown as an InviteControl in
 * LayoutRootContent. A stock-alarm button shows an existing StockAlarm panel or adds a new one.
 * Maximize and restore keep pathBtn1's checked state in step with the window state.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AlneDor.Main.Controls;
using AlneDor.MainWindow;
using AlneDor.Client.OuPatient;
using AlneDor.Toolkit;
using AlneDor.Client.Base;
using ESPlus.Application.CustomizeInfo;
using ESPlus.Rapid;
using Telemedicine;
using System.ComponentModel;
using AlneDor.Client.HuRmSystem;
using AlneDor.Utilities;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Config.Common;
using ESPlus.Serialization;
using System.Windows.Threading;

namespace AlneDor.Main
{
	/// <summary>
	/// MainWindow.xaml 的交互逻辑
	/// </summary>


    public partial class MainWindow : Window, ICustomizeHandler
    {
        /// <summary>
        /// Filled from the local cache on the first call to HandleInformation and never reloaded,
        /// so a doctor added later is not found.
        /// </summary>
        List<BsUser> LstBsDoctor;//存放 就诊状态为就诊的 医师 

        #region construct
        public MainWindow()
        {
            this.InitializeComponent();

            // bdOffMsg gets the home page view model below, so its bindings resolve there rather
            // than against the main view model.
            this.DataContext = AlneDor.ViewModel.Presenter.ViewModelManager.Instance.MainViewModel;
            bdOffMsg.DataContext = AlneDor.ViewModel.Presenter.ViewModelManager.Instance.HomePageViewModel;
        }
        #endregion



        private void close_Click(object sender, RoutedEventArgs e)
        {
            //关闭系统之前加载确认关闭的提示窗口，2015年5月28日
            bool? dr = FrmMessageBox.ShowDialog("您确定要退出吗？", "系统提示");
            // dr is nullable. Only an explicit true confirmation exits; false, or null from a
            // dismissed dialog, leaves the application open.
            if (dr == true && (bool)dr)
            {
                Application.Current.Shutdown(0);
                //整个系统退出，关闭所有窗体和线程
                Environment.Exit(0);
            }
        }

        private void mini_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// 按住鼠标左键拖动窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // DragMove is only valid while the left button is down, so other buttons do
                // nothing here.
                this.DragMove();
            }
        }

        private void PathButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.WindowState == WindowState.Maximized)
            {
                // The choice depends on the current WindowState, not on pathBtn1's checked state.
                btnNormal_Click(null, null);
            }
            else
            {
                btnMaximize_Click(null, null);
            }
        }

        /// <summary>
        /// 实现处理消息的方法
        /// </summary>
        /// <param name="sourceUserID">发送方的用户ID</param>
        /// <param name="informationType">消息类型</param>
        /// <param name="info">具体的信息</param>
        public void HandleInformation(string sourceUserID, int informationType, byte[] info)
        {
            #region 邀请会诊
            // Runs on whichever thread delivered the message, before the call is moved to the UI
            // thread.
            if (LstBsDoctor == null)
            {
                LstBsDoctor = UtilsLocCache.GetCacheAll<BsUser>(true); //登陆成功，加载该用户的科室（或则科室地址）下的医生缓存信息
            }
            if (!this.Dispatcher.CheckAccess())
            {
                // Invoke is synchronous and calls this method again on the UI thread. There
                // CheckAccess is true and the list is already loaded.
                this.Dispatcher.Invoke(new ESBasic.CbGeneric<string, int, byte[]>(HandleInformation), sourceUserID, informationType, info);
            }
            else
            {
                if (informationType == (int)ECustomizeType.Consultation)
                {
                    // Only one invitation is shown at a time. If an InviteControl or
                    // FrmConsultation is already in the panel, a new invitation is dropped.
                    foreach (Object ControlName in LayoutRootContent.Children)
                    {
                        if (ControlName is InviteControl || ControlName is FrmConsultation)
                        {
                            return;
                        }
                    }
                    GroupContract contract = ESPlus.Serialization.CompactPropertySerializer.Default.Deserialize<GroupContract>(info, 0);
                    // The sender's code is looked up in the cached doctors. An unknown code means
                    // the invitation is ignored.
                    var userInfo = LstBsDoctor.Find(t => t.Code == contract.CurrentID); 
                    if (userInfo == null)
                    {
                        return;
                    }
                    string msg = userInfo.Name;
                    // Shows the inviting doctor's name, with the patient and group ids, so the
                    // invite control can open that consultation.
                    LayoutRootContent.Children.Add(new InviteControl(msg, contract.PatientID, contract.GroupID));
                }
            }
            #endregion
        }

        public byte[] HandleQuery(string sourceUserID, int informationType, byte[] info)
        {
            // Queries from other users always get a null reply.
            return null;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //关闭系统之前加载确认关闭的提示窗口，2015年5月28日
            bool? dr = FrmMessageBox.ShowDialog("您确定要退出吗？", "系统提示");
            if (dr == true && (bool)dr)
            {
                Application.Current.Shutdown(0);
                //整个系统退出，关闭所有窗体和线程
                Environment.Exit(0);
                return;
            }
            // Any answer other than an explicit true cancels the close, so the window stays open.
            e.Cancel = true;
        }

        private void PathButton_Click_1(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void ContentControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (this.WindowState == WindowState.Maximized)
            {
                btnNormal_Click(null, null);
            }
            else
            {
                btnMaximize_Click(null, null);
            }
        }

        private void PathButton_Click_2(object sender, RoutedEventArgs e)
        {
            // Finds the panel by name in the main window's namescope and does nothing if it is
            // missing or not a Panel.
            object control = Application.Current.MainWindow.FindName("LayoutRootContent");
            if (control != null && control is Panel)
            {
                Panel panel = control as Panel;
                bool isOpen = true;
                // The loop stops at the first match, so child order matters. A hidden StockAlarm
                // is shown again rather than added twice, and an Inventoryindex whose stock-alarm
                // view model is open also blocks a new panel.
                foreach (UIElement element in panel.Children)
                {
                    if (element is StockAlarm)
                    {
                        isOpen = false;
                        element.Visibility = Visibility.Visible;
                        break;
                    }
                    else if (element is Inventoryindex && AlneDor.ViewModel.HuRmSystem.ViewModelManager.Instance.StockAlarmViewModel != null &&
                        AlneDor.ViewModel.HuRmSystem.ViewModelManager.Instance.StockAlarmViewModel.IsOpen)
                    {
                        isOpen = false;
                        break;
                    }
                }
                if (isOpen)
                {
                    panel.Children.Add(new StockAlarm());
                }
            }
        }



        private void PathButton_Click_3(object sender, RoutedEventArgs e)
        {
        }

        private void btnMaximize_Click(object sender, RoutedEventArgs e)
        {
            // The three-D border style is set only while the state changes. None is restored
            // afterwards, so the window stays borderless when maximized.
            base.WindowStyle = WindowStyle.ThreeDBorderWindow;
            base.WindowState = WindowState.Maximized;
            base.WindowStyle = WindowStyle.None;
            // pathBtn1 is unchecked when maximized and checked when normal, in step with the
            // toggle handlers.
            this.pathBtn1.IsChecked = false;
        }

        private void btnNormal_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Normal;
            this.pathBtn1.IsChecked = true;
        }

        private void btnOffLineMsg_MouseLeave(object sender, MouseEventArgs e)
        {
        }


        private void btnOffLineMsg_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void ppOffLineMsg_MouseEnter(object sender, MouseEventArgs e)
        {
          
        }

    }
}
