/*
 * Shows the main window and handles custom messages pushed to it through ICustomizeHandler. When a
 * message of type 2 arrives, the handler moves onto the UI thread, reads a GroupContract from the
 * bytes and finds the sending doctor in the locally cached user list. If no invite or consultation
 * view is already open, it adds an InviteControl with that doctor's name, the patient and the
 * group. Queries get no answer. The logout button disposes the view model manager singletons, and
 * the help button opens the PDF manual.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using ESPlus.Application.CustomizeInfo;
using ESPlus.Serialization;
using Telemedicine;
using AlneDor.Client.Base;
using AlneDor.Client.OuPatient;
using AlneDor.Config.Common;
using AlneDor.Model;
using AlneDor.ViewModel.AssistFunction;
using AlneDor.ViewModel.HuRmSystem;
using AlneDor.ViewModel.OuPatient;
using AlneDor.ViewModel.Presenter;
using AlneDor.ViewModel.SystemMaintenance;

namespace AlneDor.MainWindow
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window, ICustomizeHandler
    {
        /// <summary>
        /// Cached users used to turn the sender code in a contract into a doctor's name; it is
        /// loaded on the first message and reused after that.
        /// </summary>
        List<BsUser> _bsDoctorList;

        #region ICustomizeHandler成员

        /// <summary>
        /// 处理收到的信息
        /// </summary>
        /// <param name="sourceUserID">情景对方的ID</param>
        /// <param name="informationType">信息类型</param>
        /// <param name="info">信息对应的字符</param>
        public void HandleInformation(string sourceUserID, int informationType, byte[] info)
        {
            // The load runs before the thread check, so it may run on the thread that delivered
            // the message; the re-entered call then finds the list already loaded.
            if (_bsDoctorList == null)
            {
                _bsDoctorList = UtilsLocCache.GetCacheAll<BsUser>(true);
            }

            if (!Dispatcher.CheckAccess())
            {
                // Invoke is synchronous, so the method runs again on the UI thread with the same
                // arguments before this call returns.
                Dispatcher.Invoke(new ESBasic.CbGeneric<string, int, byte[]>(HandleInformation), new object[] { sourceUserID, informationType, info });
            }
            else
            {
                // Messages of any other type are ignored.
                if (informationType == 2)
                {
                    //邀请
                    foreach (var control in LayoutRootContent.Children)
                    {
                        // Only one invite or consultation view is shown at a time; a new
                        // invitation is dropped while either is open.
                        if (control is InviteControl || control is FrmConsultation)
                            return;
                    }

                    var contract =
                        CompactPropertySerializer.Default.Deserialize<GroupContract>(info, 0);
                    // The sender is matched by ThirdUserCode against the contract's CurrentID; if
                    // nothing matches, the invitation is discarded without notice.
                    var doctor = _bsDoctorList.Find(t => t.ThirdUserCode == contract.CurrentID);
                    if (doctor == null)
                    {
                        return;
                    }
                    var sendDoctorName = doctor.Name;
                    LayoutRootContent.Children.Add(new InviteControl(sendDoctorName, contract.PatientID, contract.GroupID));
                }
            }
        }

        /// <summary>
        /// 回答询问
        /// </summary>
        public byte[] HandleQuery(string sourceUserID, int informationType, byte[] info)
        {
            // No query type is answered; every query gets null.
            return null;
        }

        #endregion

        #region 系统初始化

        /// <summary>
        /// 系统加载之初的参数设置
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            // The view model is set after InitializeComponent, so bindings in the loaded XAML
            // resolve against it.
            this.DataContext = new AlneDor.ViewModel.Presenter.MainViewModel();            
        }

        /// <summary>
        /// 注销
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PathButton_Click_4(object sender, RoutedEventArgs e)
        {
            AlneDor.ViewModel.Presenter.ViewModelManager.Instance.Dispose();
            AlneDor.ViewModel.OuPatient.ViewModelManager.Instance.Dispose();
            AlneDor.ViewModel.AssistFunction.ViewModelManager.Instance.Dispose();
            AlneDor.ViewModel.SystemMaintenance.ViewModelManager.Instance.Dispose();
            AlneDor.ViewModel.HuRmSystem.ViewModelManager.Instance.Dispose();
            var viewModel = AlneDor.ViewModel.OuPatient.SimpleVersionManager.Instance;
            viewModel.Dispose();
            var opViewModel = AlneDor.ViewModel.OuPatient.ViewModelManager.Instance;
            opViewModel.Dispose();
        }

        /// <summary>
        /// 系统使用说明
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>       
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The relative file name is resolved against the process's current working
                // directory, and the file is opened with its associated application; any failure
                // is shown to the user as a message.
                Process.Start(@"全科信息系统操作手册.pdf");
            }
            catch (Exception ex)
            {
                AlneDor.Toolkit.MessageBox.Show(ex.Message);
            }
        }

        #endregion
    }
}
