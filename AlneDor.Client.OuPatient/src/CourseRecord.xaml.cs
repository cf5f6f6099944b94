/*
 * Shows one remote-training course's files in a window: shared files held on the server, the
 * user's downloaded copies in a local folder for that course, and the people who applied to the
 * course. A BackgroundWorker started in the constructor loads all three lists, and its completion
 * handler binds them to the list controls. Uploads go through the rapid engine's file outter,
 * while downloads and deletions are requested with custom messages. Incoming files are saved into
 * the local course folder. After a transfer completes, both file lists are reloaded, and the
 * transfer panel is hidden once nothing is transferring.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ESBasic.Helpers;
using ESFrameworkWPF;
using ESPlus.Serialization;
using Telemedicine;
using AlneDor.Client.Base;
using AlneDor.Config;
using Service = AlneDor.Config.Service;
using AlneDor.Model.Custom;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.ComponentModel;
using ESPlus.Application.FileTransfering;
using ESPlus.Application.FileTransfering.Passive;
using System.IO;
using ESPlus.Rapid;
using ESPlus.FileTransceiver;
using ESBasic;
using System.Threading;
using System.Diagnostics;
using System.Text;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// CourseRecord.xaml 的交互逻辑
    /// </summary>
    public partial class CourseRecord : Window
    {
        /// <summary>
        /// File channel of the shared rapid engine, used to send, accept and reject files; the
        /// constructor subscribes to its FileRequestReceived event.
        /// </summary>
        private IFileOutter _FileOutter;
        /// <summary>
        /// Transfer progress panel, created on the first upload or download click and then reused
        /// by both.
        /// </summary>
        private FileTransferingViewer FiletransferView = null;
        private string _FtpFilePath ="RtCourse";//资源文件服务器上存储共享文件目录
        /// <summary>
        /// Server folder of this course, built in the constructor; stays empty until then.
        /// </summary>
        private string _FtpCurrentCourseFilePath = "";
        /// <summary>
        /// Starts as the application's MyFiles folder; the constructor appends the course
        /// subfolder, so every later read of _MyFilePath points at the per-course folder.
        /// </summary>
        private string _MyFilePath = AppDomain.CurrentDomain.BaseDirectory + "MyFiles";//我的文件存放目录
        private List<FileInfoEx> _lstShareFiles = new List<FileInfoEx>();
        private List<FileInfo> _lstMyFiles = new List<FileInfo>();
        /// <summary>
        /// Public backing field of LstRtApplyPerson; filled by RefreshFiles from the remote
        /// training service.
        /// </summary>
        public List<RtApplyPerson> _lstRtApplyPerson = new List<RtApplyPerson>();
        private IRapidPassiveEngine RapidPassiveEngine { get; set; }
        public RtCourseQry CurrentRtCourseQry { get; set; }//当前视频课

        //课程共享文件
        public List<FileInfoEx> LstShareFiles
        {
            get { return _lstShareFiles; }
            set { _lstShareFiles = value; }
        }

        //我的文件
        public List<FileInfo> LstMyFiles
        {
            get { return _lstMyFiles; }
            set { _lstMyFiles = value; }
        }

        //课程申请人员
        public List<RtApplyPerson> LstRtApplyPerson
        {
            get { return _lstRtApplyPerson; }
            set { _lstRtApplyPerson = value; }
        }

        private string MyFilePath
        {
            get { return _MyFilePath; }
            set { _MyFilePath = value; }
        }
        /// <summary>
        /// Runs RefreshFiles off the UI thread; IsBusy is checked before a rerun because
        /// RunWorkerAsync may not be started twice at once.
        /// </summary>
        private BackgroundWorker bw = new BackgroundWorker() { WorkerReportsProgress = false, WorkerSupportsCancellation = true };
        public CourseRecord(RtCourseQry currentRtCourseQry)
        {
            this.InitializeComponent();
            RapidPassiveEngine = ChatEngine.RapidPassiveEngine;
            _FileOutter = RapidPassiveEngine.FileOutter;
            ((IBaseFileController)_FileOutter).FileRequestReceived += new CbFileRequestReceived(fileOutter_FileRequestReceived);
            this.CurrentRtCourseQry = currentRtCourseQry;
            this.DataContext = this;
            // For course ID 5 this gives "RtCourse\Course5".
            _FtpCurrentCourseFilePath = _FtpFilePath + "\\Course" + CurrentRtCourseQry.ID.ToString();
            // Goes through the setter, so _MyFilePath itself changes; for ID 5 it becomes
            // BaseDirectory + "MyFiles\MyCourse5".
            MyFilePath = MyFilePath + "\\MyCourse" + CurrentRtCourseQry.ID.ToString();

            // The folder must exist before GetMyFiles lists it and before received files are saved
            // into it.
            if (!Directory.Exists(MyFilePath))
            {
                Directory.CreateDirectory(MyFilePath);
            }

            this.bw.DoWork +=new DoWorkEventHandler(bw_DoWork);
            this.bw.RunWorkerCompleted+=new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
            // Loading starts immediately, so the lists are bound only when bw_RunWorkerCompleted
            // runs.
            this.bw.RunWorkerAsync();
        }

        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            this.RefreshFiles();
        }

        /// <summary>
        /// Local files must be read before shared files, because GetCourseShareFiles marks shared
        /// entries as downloaded by comparing them against LstMyFiles.
        /// </summary>
        private void RefreshFiles()
        {
            GetMyFiles();
            GetCourseShareFiles();

            this.LstRtApplyPerson = Service.RemoteTrainService.SearchApplyPerson(this.CurrentRtCourseQry.ID);
        
        }

        /// <summary>
        /// Raised on the thread that started the worker, which is the UI thread here, so the
        /// controls can be set directly.
        /// </summary>
        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A cancelled run with no error leaves the old bindings unchanged and shows nothing.
            if (e.Error == null && !e.Cancelled)
            {
                mylist.ItemsSource = this.LstMyFiles;
                list.ItemsSource = LstShareFiles;
                lstApplyPerson.ItemsSource = LstRtApplyPerson;
            }
            else if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message, "系统提示");
            }
        }
        /// <summary>
        /// 获取课程共享文件
        /// </summary>
        private void GetCourseShareFiles()
        {
            // Sends the course folder path as UTF-8 to custom query 80 and waits for the reply
            // bytes.
            byte[] rs = this.RapidPassiveEngine.CustomizeOutter.Query(80, Encoding.UTF8.GetBytes(_FtpCurrentCourseFilePath));
            AllFileNamesContract all = CompactPropertySerializer.Default.Deserialize<AllFileNamesContract>(rs, 0);
            // Sorts newest first and drops any entry whose name contains ".tmpe$".
            LstShareFiles = all.AllFileList.OrderByDescending(t => t.CreationTime).ToList().FindAll(t => !t.Name.Contains(".tmpe$"));
            //文件是否已下载判断
            foreach (var item in this.LstMyFiles)
            {
                if (LstShareFiles.Find(t => t.Name == item.Name) != null)
                {
                    LstShareFiles.Find(t => t.Name == item.Name).IsDownLoaded = true;
                }
            }
            // For the user's own course every shared file is marked deletable; otherwise CanDelete
            // keeps its deserialized value.
            if (CurrentRtCourseQry.IsMyCourse)
                LstShareFiles.ForEach(t => t.CanDelete = true);
        }
        /// <summary>
        /// 读取本地文件信息，绑定到界面
        /// </summary>
        private void GetMyFiles()
        {
            // Lists the per-course local folder with the newest file first.
            List<FileInfo> fileInfoList = Telemedicine.FileHelper.GetFileList(MyFilePath).OrderByDescending(t => t.CreationTime).ToList();
            // Uses the same ".tmpe$" name filter as the shared list, so both lists hide the same
            // kind of entries.
            fileInfoList = fileInfoList.FindAll(t => !t.Name.Contains(".tmpe$"));
            LstMyFiles = fileInfoList;
        }

        //上传文件
        private void btnUpLoad_Click(object sender, RoutedEventArgs e)
        {
            // This setup block is repeated in DownLoad_OnClick; whichever button is clicked first
            // creates the viewer, and later clicks skip this block.
            if (this.FiletransferView == null)
            {
                this.FiletransferView = new FileTransferingViewer();
                this.FiletransferView.Width = 300;
                this.FiletransferView.Initialize(_FileOutter);
                this.FiletransferView.FileResumedTransStarted += new CbGeneric<string, bool>(FiletransferView_FileResumedTransStarted);
                this.FiletransferView.FileTransDisruptted += new CbGeneric<string, bool, FileTransDisrupttedType>(FiletransferView_FileTransDisruptted);
                this.FiletransferView.FileTransCompleted += new CbGeneric<string, bool, string, bool>(FiletransferView_FileTransCompleted1);
                this.FiletransferView.FileTransStarted += new CbGeneric<string, bool>(FiletransferView_FileTransStarted);
                this.FiletransferView.AllTaskFinished += new CbSimple(FiletransferView_AllTaskFinished);
                grdUpLoad.Children.Add(FiletransferView);
            }
            string fileName = ESBasic.Helpers.FileHelper.GetFileToOpen("打开");
            // A null name means the open dialog returned no file, so nothing is sent.
            if (fileName == null) return;

            string projectID;
            // Names the same server folder as _FtpCurrentCourseFilePath but separates the parts
            // with '|'. For ID 5 this gives "RtCourse|Course5".
            string targetPath = "RtCourse|Course" + CurrentRtCourseQry.ID;//服务器上存储共享文件目录
            SendingFileParas sendingFilePara = new SendingFileParas(2048, 0);
            _FileOutter.BeginSendFile("_0", fileName, targetPath, sendingFilePara, out projectID);
        }
        //文件传输完成
        void FiletransferView_FileTransCompleted1(string obj1, bool obj2, string obj3, bool obj4)
        {
            GetMyFiles();
            GetCourseShareFiles();
            mylist.ItemsSource = this.LstMyFiles;
            list.ItemsSource = LstShareFiles;

            if (!FiletransferView.IsFileTransfering)
            {
                this.grdUpLoad.Visibility = System.Windows.Visibility.Collapsed;
            }
        }
        //开始传输文件
        void FiletransferView_FileTransStarted(string obj1, bool obj2)
        {
            // Shows the panel when a transfer starts after an earlier one had hidden it.
            if (grdUpLoad.Visibility == System.Windows.Visibility.Collapsed)
            {
                grdUpLoad.Visibility = System.Windows.Visibility.Visible;
            }
        }
        /// <summary>
        /// An interrupted transfer hides the panel only when no other transfer is still active.
        /// </summary>
        void FiletransferView_FileTransDisruptted(string fileName, bool isSender, FileTransDisrupttedType type)
        {
            if (!FiletransferView.IsFileTransfering)
            {
                this.grdUpLoad.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        void FiletransferView_FileTransCompleted(string fileName, bool isSender)
        {
            GetMyFiles();
            GetCourseShareFiles();
            mylist.ItemsSource = this.LstMyFiles;
            list.ItemsSource = LstShareFiles;

            if (!FiletransferView.IsFileTransfering)
            {
                this.grdUpLoad.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        void FiletransferView_FileResumedTransStarted(string arg1, bool arg2)
        {

        }

        /// <summary>
        /// Hides the panel when the viewer reports that its whole queue is done.
        /// </summary>
        void FiletransferView_AllTaskFinished()
        {
            if (this.grdUpLoad.Visibility == System.Windows.Visibility.Visible)
            {
                this.grdUpLoad.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        //下载文件
        private void DownLoad_OnClick(object sender, RoutedEventArgs e)
        {
            if (this.FiletransferView == null)
            {
                this.FiletransferView = new FileTransferingViewer();
                this.FiletransferView.Width = 300;
                this.FiletransferView.Initialize(_FileOutter);
                this.FiletransferView.FileResumedTransStarted += new CbGeneric<string, bool>(FiletransferView_FileResumedTransStarted);
                this.FiletransferView.FileTransDisruptted += new CbGeneric<string, bool, FileTransDisrupttedType>(FiletransferView_FileTransDisruptted);
                this.FiletransferView.FileTransCompleted += new CbGeneric<string, bool, string, bool>(FiletransferView_FileTransCompleted1);
                this.FiletransferView.FileTransStarted += new CbGeneric<string, bool>(FiletransferView_FileTransStarted);
                this.FiletransferView.AllTaskFinished += new CbSimple(FiletransferView_AllTaskFinished); 
                grdUpLoad.Children.Add(FiletransferView);
            }
            // The button's Tag holds the FileInfoEx of the row that was clicked.
            FileInfoEx fileInfo = (sender as Button).Tag as FileInfoEx;
            // Builds the full server path from the entry's folder and name, for example
            // "RtCourse\Course5" + "\" + "a.pdf".
            DownloadContract contract = new DownloadContract(fileInfo.DirectoryName + "\\" + fileInfo.Name);
            // Only sends the request as custom message 81; incoming files are accepted by
            // fileOutter_FileRequestReceived.
            RapidPassiveEngine.CustomizeOutter.Send(81, CompactPropertySerializer.Default.Serialize<DownloadContract>(contract));
        }
        
        
        /// <summary>
        /// Delegate type with the handler's signature, used to re-invoke the handler through the
        /// Dispatcher.
        /// </summary>
        private delegate void CbReadyToAcceptFileAsyn(string fileID, string senderID, string fileName,
                                                           ulong fileLength, ResumedProjectItem resumedProjectItem,
                                                           string comment);

        private void fileOutter_FileRequestReceived(string projectID, string senderID, string fileName, ulong totalSize, ResumedProjectItem resumedFileItem, string comment)
        {
            // The engine may raise this event on a worker thread; the handler then reruns itself
            // synchronously on the UI thread and returns.
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new CbReadyToAcceptFileAsyn(this.fileOutter_FileRequestReceived), projectID, senderID, fileName, totalSize, resumedFileItem, comment);
                return;
            }
            // Keeps only the last path segment of the sender's name, so "docs\a.pdf" is saved as
            // "a.pdf" in the course folder.
            string safeName = Path.GetFileName(fileName);
            string targetSavePath = (String.IsNullOrEmpty(safeName) || safeName == "..") ? null : _MyFilePath + "\\" + safeName;

            // An empty or ".." name leaves no target path, so the request is rejected rather than
            // received.
            if (String.IsNullOrEmpty(targetSavePath))
            {
                _FileOutter.RejectFile(projectID);
            }
            else
            {
                _FileOutter.BeginReceiveFile(projectID, targetSavePath);
            }
        }

        /// <summary>
        /// 删除共享文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeleteFile_OnClick(object sender, RoutedEventArgs e)
        {
            FileInfoEx fileInfo = (sender as Button).Tag as FileInfoEx;
            // The dialog returns a nullable bool, and only an explicit true deletes the file.
            bool? result = FrmMessageBox.ShowDialog(string.Format("确定删除该文件：{0}",fileInfo.Name), "系统提示");
            if (result == true)
            {
                // Sends the full server path of the file as UTF-8 with custom message 82.
                byte[] cont = Encoding.UTF8.GetBytes(fileInfo.DirectoryName + "\\" + fileInfo.Name);
               RapidPassiveEngine.CustomizeOutter.Send( 82, cont);
                // Pauses 2000 ms on the calling thread, then reloads all three lists unless a
                // reload is already running.
                Thread.Sleep(2000);
                if (!this.bw.IsBusy)
                {
                    this.bw.RunWorkerAsync();
                }
            }
        }
        /// <summary>
        /// 查看本地文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OpenFile_OnClick(object sender, RoutedEventArgs e)
        {
            FileInfoEx fileInfo = (sender as Button).Tag as FileInfoEx;
            // Opens the local copy in the course folder that has the same name as the shared
            // entry, using the default application.
            string file = _MyFilePath + "\\" + fileInfo.Name;
            Process.Start(file);
        }

        /// <summary>
        /// 查看本地文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OpenLocalFile_OnClick(object sender, MouseButtonEventArgs e)
        {
            // Only a double-click opens the file; single clicks are ignored.
            if (e.ClickCount == 2)
            {
                FileInfo fileInfo = (sender as StackPanel).Tag as FileInfo;
                string file = fileInfo.FullName;
                Process.Start(file);
            }
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Lets the user drag the window by holding the left button anywhere on it.
            if (e.LeftButton == MouseButtonState.Pressed) { DragMove(); }
        }

        /// <summary>
        /// Removing a new delegate works because delegates with the same target and method are
        /// equal, so a closed window stops receiving file requests.
        /// </summary>
        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            ((IBaseFileController)_FileOutter).FileRequestReceived -= new  CbFileRequestReceived(fileOutter_FileRequestReceived);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
