/*
 * Runs one live course session window: the constructor creates or joins the course group, connects
 * the multimedia engine, places the teacher's video and whiteboard, and loads the local and shared
 * file lists on a background worker. The order matters, because participant details must be loaded
 * before Initialize hands MyDetailInfo to the video container, and local files must be listed
 * before shared files can be marked as downloaded. Uploads carry extra info naming the course
 * folder, downloads and deletions go out as custom messages, and incoming files are accepted only
 * inside the course's local folder. Broadcasts 998 and 999 show or clear the teacher's desktop,
 * and the teacher can record the screen and microphone to an MP4. Window_Unloaded detaches the
 * engine, file and container handlers and releases the media objects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Configuration;
using System.ComponentModel;
using System.Threading;
using System.Windows.Input;
using System.Diagnostics;

using ESBasic;
using ESBasic.Helpers;

using ESFrameworkWPF;

using ESPlus.Application.FileTransfering.Passive;
using ESPlus.FileTransceiver;
using ESPlus.Rapid;
using ESPlus.Serialization;

using OMCS.Passive;
using OMCS.Passive.MultiChat;
using OMCS.Tools;
using OMCS.WPF;

using MultiVideoChatting;
using Telemedicine;

using Oraycn.MFile;
using Oraycn.MCapture;

using AlneDor.Config;
using Service = AlneDor.Config.Service;
using AlneDor.Config.Common;
using AlneDor.Client.Base;
using AlneDor.Model;
using AlneDor.Model.Custom;



namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// Classroom.xaml 的交互逻辑
    /// </summary>
    public partial class Classroom : Window
    {
        /// <summary>
        /// Taken from the course's GroupNo in the constructor. It is used to create or join the
        /// group, join the multimedia chat, set up the chat control, and drop broadcasts from other
        /// groups.
        /// </summary>
        private string _CurrentGroupID = "";//群组ID
        /// <summary>
        /// Set in Initialize when joining the multi-chat. TeacherInit takes MyChatUnit from it when
        /// the current user is the teacher.
        /// </summary>
        private IChatGroup _ChatGroup = null;
        /// <summary>
        /// Created lazily by whichever of CreateChatGroup or EnterChatGroup runs first.
        /// </summary>
        private GroupTools _GroupTools = null;
        /// <summary>
        /// The constructor appends "\MyCourse{ID}" (course 12 gives "...MyFiles\MyCourse12") and
        /// creates the folder if it is missing. Accepted downloads, opened files and recordings all
        /// use the extended path.
        /// </summary>
        private string _MyFilePath = AppDomain.CurrentDomain.BaseDirectory + @"MyFiles";//我自己的文件路径
        /// <summary>
        /// Combined in the constructor into "RtCourse\Course{ID}". That value is sent as the
        /// shared-file query, and the upload extra info "RtCourse|Course{ID}" names the same
        /// folder.
        /// </summary>
        private string _FtpFilePath = @"RtCourse";
        private string _FtpCurrentCourseFilePath = "";
        private IFileOutter _FileOutter;

        /// <summary>
        /// InitChatGroup treats 0 as the teacher creating the group and any other value as joining
        /// it. The constructor always overwrites this default.
        /// </summary>
        private int _Status = 1;

        /// <summary>
        /// Filled by GetAllUserDetailInfo. Chat units are matched to these records by MemberID to
        /// learn who is the teacher.
        /// </summary>
        List<UserDetailInfo> LstAllUserDetailInfo = new List<UserDetailInfo>();

        /// <summary>
        /// A single connector reused for whichever teacher is shown. It is set to watch-only
        /// whenever the shown teacher is not the current user.
        /// </summary>
        private OMCS.WPF.WhiteBoardConnector TeacherWhiteBoardConnector = new OMCS.WPF.WhiteBoardConnector();
        /// <summary>
        /// Stays null until the teacher shares the screen or a 998 broadcast arrives. It is
        /// replaced whenever it is not connected.
        /// </summary>
        private OMCS.WPF.DesktopConnector TeacherDesktop = null;
        private OMCS.WPF.VideoUserControl TeacherPanel = new VideoUserControl();

        private IRapidPassiveEngine RapidPassiveEngine { get; set; }
        private IMultimediaManager MultimediaManager { get; set; }
        private bool _ScreenStatus = false;
        /// <summary>
        /// Refreshed from the container's OnlineCount and shown in tb1.
        /// </summary>
        private int _MeetingCount = 0;

        public RtCourseQry CurrentRtCourseQry { get; set; }
        private MultiVideoChatContainerEx MultiVideoChatContainerEx { get; set; }
        private UserDetailInfo MyDetailInfo { get; set; }
        /// <summary>
        /// Set from UserProfiles.ThirdUserCode. It serves as the multimedia login ID and the chat
        /// member ID, and it is compared with chat units' MemberID.
        /// </summary>
        public string OwnerID { get; set; }

        /// <summary>
        /// Loads both file lists off the UI thread. DeleteFile_OnClick reuses it and only restarts
        /// it when it is not already busy.
        /// </summary>
        private BackgroundWorker bw = new BackgroundWorker() { WorkerReportsProgress = false, WorkerSupportsCancellation = true };

        /// <summary>
        /// Matches the file-request signature so the handler can re-invoke itself on the
        /// dispatcher.
        /// </summary>
        private delegate void CbReadyToAcceptFileAsyn(string fileID, string senderID, string fileName, ulong fileLength, ESPlus.FileTransceiver.ResumedProjectItem resumedProjectItem, string comment);

        /// <summary>
        /// Bound to the shared-file list. GetCourseShareFiles replaces the whole list rather than
        /// changing it, and rebinding is what refreshes the view.
        /// </summary>
        List<FileInfoEx> _lstShareFiles = new List<FileInfoEx>();
        public List<FileInfoEx> LstShareFiles
        {
            get { return _lstShareFiles; }
            set { _lstShareFiles = value; }
        }

        List<FileInfo> _lstMyFiles = new List<FileInfo>();
        public List<FileInfo> LstMyFiles
        {
            get { return _lstMyFiles; }
            set { _lstMyFiles = value; }
        }

        /// <summary>
        /// A status of 0 makes this user the group creator. The group is set up before TeacherInit,
        /// and both paths are set before the worker starts reading them.
        /// </summary>
        public Classroom(RtCourseQry currentRtCourseQry, int status)
        {
            InitializeComponent();
            this.RapidPassiveEngine = AlneDor.Config.ChatEngine.RapidPassiveEngine;
            // Incoming file offers are handled for the lifetime of the window and removed again in
            // Window_Unloaded.
            this._FileOutter = RapidPassiveEngine.FileOutter;
            _FileOutter.FileRequestReceived += new ESPlus.Application.FileTransfering.CbFileRequestReceived(fileOutter_FileRequestReceived);//当 会话开起文件请求 的时候 【像文件接收方表示是否接收该文件】

            this.CurrentRtCourseQry = currentRtCourseQry;
            this._CurrentGroupID = CurrentRtCourseQry.GroupNo;
            this._Status = status;
            this.OwnerID = UserProfiles.ThirdUserCode;
            // Binding against the window itself lets the XAML reach the public list and course
            // properties.
            this.DataContext = this;
            InitChatGroup();
            this._FtpCurrentCourseFilePath = _FtpFilePath + "\\" + "Course" + CurrentRtCourseQry.ID.ToString();
            // Loads participants, connects media and lays out the teacher's video. It needs
            // _CurrentGroupID and OwnerID set above.
            TeacherInit();
            // Extended after TeacherInit and before the worker starts, so the file list, accepted
            // downloads and recordings all use the course-specific folder.
            _MyFilePath = _MyFilePath + "\\" + "MyCourse" + CurrentRtCourseQry.ID.ToString();
            if (!Directory.Exists(_MyFilePath))
            {
                Directory.CreateDirectory(_MyFilePath);
            }

            bw.DoWork += new DoWorkEventHandler(bw_DoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
            // The worker runs both list loads in the background. Its completed handler then binds
            // them on the UI thread.
            bw.RunWorkerAsync();

        }
        void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // Must run before GetCourseShareFiles, which compares shared names against LstMyFiles
            // to set IsDownLoaded.
            GetMyFiles();
            GetCourseShareFiles();
        }

        void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A cancelled run with no error binds nothing and shows nothing. Only an error
            // produces a message box.
            if (e.Error == null && !e.Cancelled)
            {
                mylist.ItemsSource = this.LstMyFiles;
                list.ItemsSource = this.LstShareFiles;
            }
            else if (e.Error != null)
            {
                AlneDor.Client.Base.FrmMessageBox.ShowDialog(e.Error.Message, "系统提示");
            }
        }
                /// <summary>
        /// 获取"我的信息"，即对于登录人员的详细信息
        /// </summary>
        private void SetMyDetailInfo()
        {
            // Finds the person by user ID and customer ID, then finds that person's non-cancelled
            // enrolment in this course. MyDetailInfo is built only when the enrolment exists, and
            // IsTeacher comes from the enrolment record.
            RtPersonnel PersonInfo = Service.RemoteTrainService.Get<RtPersonnel>("PersonID =@0 and DeptID=@1", UserProfiles.UserID, UserProfiles.CustomterID);
            RtCoursePerson CoursePersonInfo = Service.RemoteTrainService.Get<RtCoursePerson>("PID=@0 and CourseID= @1 and !IsCancel", PersonInfo.ID, CurrentRtCourseQry.ID);
            if (CoursePersonInfo != null)
            {
                MyDetailInfo = new UserDetailInfo()
                {
                    UserID = UserProfiles.UserID, //用户工号
                    MemberID = this.OwnerID,
                    Name = UserProfiles.UserName,
                    BirthDate = PersonInfo.BirthDate,
                    DepartID = PersonInfo.DeptID,
                    Department = UserProfiles.LocationName,
                    Introduce = PersonInfo.Introduce,
                    IsTeacher = CoursePersonInfo.IsTeacher,//是否教师
                    JobTitile = PersonInfo.JobTitle,
                    Mobile = PersonInfo.Mobile,
                    Photo = PersonInfo.Photo,
                    Sex = PersonInfo.Sex
                };
            }
        }
        /// <summary>
        /// 获取所有的用户详细信息
        /// </summary>
        private void GetAllUserDetailInfo()
        {
            // Fetches every participant of the course and converts the records to UserDetailInfo.
            // Later code reads MyDetailInfo.IsTeacher, so the current user is expected to be among
            // these records.
            List<RtUserDetailInfo> LstRtUserDetailInfo = Service.RemoteTrainService.GetLstUserDetailInfo(this.CurrentRtCourseQry.ID, 0);
            LstAllUserDetailInfo = Service.EmitService.ConvertTo<RtUserDetailInfo, UserDetailInfo>(LstRtUserDetailInfo);
            // Matched by UserID, not MemberID. Find returns null when the user is absent.
            MyDetailInfo = LstAllUserDetailInfo.Find(t => t.UserID == UserProfiles.UserID);
        }

        /// <summary>
        /// 判断视频UserControl 对应的人员是否是教师
        /// 如果是则设置 对应的IsTeacher = true 
        /// </summary>
        private void SetUserDetailInfo()
        {
            // Iterates over a copy because assigning through the indexer of the dictionary being
            // enumerated invalidates its key enumerator in .NET Framework. The writes below go
            // into the original queue.
            Dictionary<OMCS.Passive.MultiChat.IChatUnit, UserDetailInfo> dic = new Dictionary<IChatUnit, UserDetailInfo>(MultiVideoChatContainerEx.OnlineUserQueue);
            foreach (var item in LstAllUserDetailInfo)
            {
                foreach (var chatUnit in dic.Keys)
                {
                    // Each participant record replaces the value of the first chat unit with the
                    // same MemberID. The break then moves on to the next participant.
                    if (item.MemberID == chatUnit.MemberID)
                    {
                        MultiVideoChatContainerEx.OnlineUserQueue[chatUnit] = item;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 获取摄像头的index
        /// </summary>
        /// <returns></returns>
        private int GetCameraIndex()
        {
            // Returns the Index of the first camera reporting at least one capability, or -1 when
            // none does. For example, cameras A (no capabilities) and B (index 1, two
            // capabilities) give 1.
            List<CameraInformation> LstCameraInformation = Camera.GetCameras();
            int index = -1;
            foreach (var item in LstCameraInformation)
            {
                if (item.CameraCapabilities.Count > 0)
                {
                    index = item.Index;
                    return index;
                }
            }
            return index;

        }

        /// <summary>
        /// 教师创建群组
        /// </summary>
        private void CreateChatGroup()
        {
            if (_GroupTools == null)
                _GroupTools = new GroupTools(RapidPassiveEngine);
            // Only the teacher path reaches this call. Students join through EnterChatGroup
            // instead.
            _GroupTools.CreateGroup(this._CurrentGroupID, "0");
        }

        /// <summary>
        /// 学生进入群组
        /// </summary>
        public void EnterChatGroup()
        {
            if (_GroupTools == null)
                _GroupTools = new GroupTools(RapidPassiveEngine);
            _GroupTools.JoinGroup(this._CurrentGroupID);
        }

        /// <summary>
        /// 初始化群组
        /// </summary>
        private void InitChatGroup()
        {
            //判断是老师还是学生
            if (_Status == 0)//老师
            {
                // Status 0 creates the group. Every other value joins an existing one.
                CreateChatGroup();
            }
            else
            {
                EnterChatGroup();
            }
        }

        /// <summary>
        /// 老师设置
        /// </summary>
        private void TeacherInit()
        {
            // Participants must be loaded first, because Initialize passes MyDetailInfo to the
            // container. SetUserDetailInfo must follow Initialize, because the container's queue
            // exists only after it runs. The panel layout comes last, once IsTeacher values are
            // known.
            GetAllUserDetailInfo();
            Initialize();
            SetUserDetailInfo();//设置老师
            MultiVideoChatContainerEx.SetUserVideoPanel();
            IChatUnit MyChatUnit = null;
            // A student scans the online queue for a teacher. If several entries are marked as
            // teacher, the last one enumerated wins.
            if (MyDetailInfo.IsTeacher)
            { MyChatUnit = _ChatGroup.MyChatUnit; }//我为老师时候【我最了解我自己】
            else //我不是老师的时候     【我要找到老师来设定他的信息】
            {
                foreach (IChatUnit unit in MultiVideoChatContainerEx.OnlineUserQueue.Keys)
                {
                    UserDetailInfo UserDetailInfo = MultiVideoChatContainerEx.OnlineUserQueue[unit];
                    if (UserDetailInfo.IsTeacher)
                        MyChatUnit = unit;
                }
            }
            // With no teacher online, neither the panel nor the whiteboard is added here.
            // multiVideoChatContainerEx_OtherPersonJoin adds them when the teacher arrives.
            if (MyChatUnit != null)
            {
                TeacherPanel.Width = 500;
                TeacherPanel.Height = 300;
                pnlTeacher.Children.Add(TeacherPanel);
                TeacherPanel.Init(MyChatUnit, true, "");//播放本地视频

                // Only the teacher draws on the whiteboard. Everyone else connects to it in
                // watch-only mode.
                if (MyChatUnit.MemberID != MyDetailInfo.MemberID)
                {
                    TeacherWhiteBoardConnector.WatchingOnly = true;
                }
                TeacherWhiteBoardConnector.BeginConnect(MyChatUnit.MemberID);
                grdWhiteBoard.Children.Add(TeacherWhiteBoardConnector);
            }
        }

        private void GetCourseShareFiles()
        {
            // Sends the course folder path as UTF-8 and deserializes the reply from offset 0. The
            // list is then ordered newest first, and names containing ".tmpe$" are dropped.
            byte[] result = RapidPassiveEngine.CustomizeOutter.Query(80, Encoding.UTF8.GetBytes(_FtpCurrentCourseFilePath));
            AllFileNamesContract allFileNamesContract = CompactPropertySerializer.Default.Deserialize<AllFileNamesContract>(result, 0);
            LstShareFiles = allFileNamesContract.AllFileList.OrderByDescending(t => t.CreationTime).ToList().FindAll(t => !t.Name.Contains(".tmpe$"));

            // Matching is by file name only, so a local file with the same name marks the shared
            // entry as downloaded.
            foreach (var item in LstMyFiles)
            {
                if (LstShareFiles.Find(t => t.Name == item.Name) != null)
                {
                    LstShareFiles.Find(t => t.Name == item.Name).IsDownLoaded = true;
                }
            }

            // Delete buttons are enabled only for the teacher, through CanDelete on each entry.
            if (MyDetailInfo.IsTeacher)
                LstShareFiles.ForEach(t => t.CanDelete = true);
        }

        private void GetMyFiles()
        {
            // Uses the same ".tmpe$" filter and newest-first order as the shared list.
            List<FileInfo> LstAllMyFiles = Telemedicine.FileHelper.GetFileList(_MyFilePath).OrderByDescending(t => t.CreationTime).ToList().FindAll(t => !t.Name.Contains(".tmpe$"));
            this.LstMyFiles = LstAllMyFiles;
        }

        /// <summary>
        /// Created lazily by the first upload or download click and then added to grdUpLoad. Both
        /// click handlers build it the same way and wire the same events.
        /// </summary>
        FileTransferingViewer FiletransferView = null;
        private void btnUpLoad_Click(object sender, RoutedEventArgs e)
        {
            if (this.FiletransferView == null)
            {
                FiletransferView = new FileTransferingViewer();
                FiletransferView.Width = 300;
                FiletransferView.Initialize(_FileOutter);//启用文件传输控件
                FiletransferView.FileResumedTransStarted += new CbGeneric<string, bool>(FiletransferView_FileResumedTransStarted);
                FiletransferView.FileTransDisruptted += new CbGeneric<string, bool, FileTransDisrupttedType>(FiletransferView_FileTransDisruptted);
                FiletransferView.FileTransCompleted += new CbGeneric<string, bool, string, bool>(FiletransferView_FileTransCompleted1);
                FiletransferView.FileTransStarted += new CbGeneric<string, bool>(FiletransferView_FileTransStarted);
                FiletransferView.AllTaskFinished += new CbSimple(FiletransferView_AllTaskFinished);
                grdUpLoad.Children.Add(FiletransferView);
            }
            // A null path means the dialog was cancelled, and nothing is sent.
            string filePath = ESBasic.Helpers.FileHelper.GetFileToOpen("打开");
            if (filePath == null)
            {

            }
            else
            {
                string projectID;
                // For course 12 this gives "RtCourse|Course12", the folder that
                // GetCourseShareFiles later queries.
                string extraInfo = "RtCourse" + "|" + "Course" + CurrentRtCourseQry.ID.ToString();
                SendingFileParas sendingPara = new SendingFileParas(2048, 0);
                _FileOutter.BeginSendFile("_0", filePath, extraInfo, sendingPara, out projectID);
            }
        }

        void FiletransferView_FileTransStarted(string obj1, bool obj2)
        {
            // The transfer panel appears when any transfer starts.
            if (grdUpLoad.Visibility == Visibility.Collapsed)
            {
                grdUpLoad.Visibility = Visibility.Visible;
            }
        }

        private void FiletransferView_FileTransDisruptted(string fileName, bool isSender, FileTransDisrupttedType obj3)
        {
            // Hides the panel only if no other transfer is still running.
            if (!FiletransferView.IsFileTransfering)
            {
                grdUpLoad.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Wired to FileTransCompleted. It reloads both lists on the UI thread and assigns the new
        /// list objects, because plain lists do not notify the view of changes.
        /// </summary>
        void FiletransferView_FileTransCompleted1(string obj1, bool obj2, string obj3, bool obj4)
        {
            GetMyFiles();
            GetCourseShareFiles();

            mylist.ItemsSource = this.LstMyFiles;
            list.ItemsSource = this.LstShareFiles;

            if (!FiletransferView.IsFileTransfering)
            {
                grdUpLoad.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Performs the same refresh as the four-argument handler, for the two-argument completion
        /// signature.
        /// </summary>
        void FiletransferView_FileTransCompleted(string fileName, bool isSender)
        {
            GetMyFiles();
            GetCourseShareFiles();

            mylist.ItemsSource = this.LstMyFiles;
            list.ItemsSource = this.LstShareFiles;

            if (!FiletransferView.IsFileTransfering)
            {
                grdUpLoad.Visibility = Visibility.Collapsed;
            }
        }

        private void FiletransferView_FileResumedTransStarted(string obj1, bool obj2)
        {
        }

        private void FiletransferView_AllTaskFinished()
        {
            // Hides the transfer panel once the viewer reports that every task has finished.
            if (grdUpLoad.Visibility == Visibility.Visible)
            {
                grdUpLoad.Visibility = Visibility.Collapsed;
            }
        }

        private void DownLoad_OnClick(object sender, RoutedEventArgs e)
        {
            if (this.FiletransferView == null)
            {
                FiletransferView = new FileTransferingViewer();
                FiletransferView.Width = 300;
                FiletransferView.Initialize(_FileOutter);//启用文件传输控件
                FiletransferView.FileResumedTransStarted += new CbGeneric<string, bool>(FiletransferView_FileResumedTransStarted);
                FiletransferView.FileTransDisruptted += new CbGeneric<string, bool, FileTransDisrupttedType>(FiletransferView_FileTransDisruptted);
                FiletransferView.FileTransCompleted += new CbGeneric<string, bool, string, bool>(FiletransferView_FileTransCompleted1);
                FiletransferView.FileTransStarted += new CbGeneric<string, bool>(FiletransferView_FileTransStarted);
                FiletransferView.AllTaskFinished += new CbSimple(FiletransferView_AllTaskFinished);
                grdUpLoad.Children.Add(FiletransferView);
            }

            // The button's Tag carries the bound FileInfoEx. The server path is rebuilt from
            // DirectoryName and Name.
            FileInfoEx file = (sender as Button).Tag as FileInfoEx;
            DownloadContract dtc = new DownloadContract(file.DirectoryName + @"\" + file.Name);
            // Only a request goes out here. The file itself arrives later as an incoming offer,
            // which fileOutter_FileRequestReceived accepts into the course folder.
            RapidPassiveEngine.CustomizeOutter.Send(81, CompactPropertySerializer.Default.Serialize(dtc));//81为下载请求ID
        }

        void fileOutter_FileRequestReceived(string projectID, string senderID, string fileName, ulong totalSize, ESPlus.FileTransceiver.ResumedProjectItem resumedFileItem, string comment)
        {
            // The engine may raise this off the UI thread. The handler re-runs itself
            // synchronously on the dispatcher before touching any state.
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new CbReadyToAcceptFileAsyn(fileOutter_FileRequestReceived), projectID, senderID, fileName, totalSize, resumedFileItem, comment);
                return;
            }
            // The name comes from the sender, so the combined path is checked before any file is
            // written. With folder "...\MyCourse12", the name "..\a.txt" resolves to
            // "...\MyFiles\a.txt", which is outside the folder, so the offer is rejected.
            string filePath = _MyFilePath + @"\" + fileName;
            if (string.IsNullOrEmpty(filePath) || !IsInsideMyFilePath(filePath))
            {
                _FileOutter.RejectFile(projectID);
            }
            else
            {
                _FileOutter.BeginReceiveFile(projectID, filePath);
            }
        }

        private bool IsInsideMyFilePath(string filePath)
        {
            try
            {
                // Appending a separator stops a sibling such as "...\MyCourse120" from passing the
                // prefix test for "...\MyCourse12". The comparison ignores case, as Windows paths
                // do. GetFullPath throws on an invalid path, which lands in the catch and counts
                // as outside.
                string basePath = Path.GetFullPath(_MyFilePath).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
                string fullPath = Path.GetFullPath(filePath);
                return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void DeleteFile_OnClick(object sender, RoutedEventArgs e)
        {
            FileInfoEx file = (sender as Button).Tag as FileInfoEx;
            // Nothing is sent unless the confirmation dialog returns true.
            if (AlneDor.Client.Base.FrmMessageBox.ShowDialog(string.Format("确定删除该文件：{0}", file.Name), "系统提示") == true)
            {
                // The server-side path is sent as UTF-8 bytes.
                byte[] buffer = Encoding.UTF8.GetBytes(file.DirectoryName + @"\" + file.Name);
                RapidPassiveEngine.CustomizeOutter.Send(82, buffer);
                // Blocks the UI thread for two seconds before the lists are reloaded. If the
                // worker is already busy, no reload is started.
                System.Threading.Thread.Sleep(2000);
                if (!bw.IsBusy)
                    bw.RunWorkerAsync();             
            }
            return;
        }

        private void OpenFile_OnClick(object sender, RoutedEventArgs e)
        {
            FileInfoEx file = (sender as Button).Tag as FileInfoEx;
            // Opens the local copy by name inside the course folder, not the server path.
            // Process.Start on a file path launches the application associated with that file
            // type.
            string ThisPath = _MyFilePath + @"\" + file.Name;
            System.Diagnostics.Process.Start(ThisPath);
        }

        private void OpenLocalFile_OnClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Only a double click opens the local file. Single clicks are ignored.
            if (e.ClickCount == 2)
            {
                FileInfo file = (sender as StackPanel).Tag as FileInfo;
                string ThisPath = file.FullName;
                System.Diagnostics.Process.Start(ThisPath);
            }
        }

        private void Initialize()
        {
            try
            {
                // The server address and port come from system settings and are trimmed before
                // use. A non-numeric port makes int.Parse throw, and the catch below rethrows it.
                string iPString = Utils.GetSystemSetting("OMCSServerIP");
                string p = Utils.GetSystemSetting("OMCSPort");
                MultimediaManager = OMCS.Passive.MultimediaManagerFactory.GetSingleton();
                MultimediaManager.CameraVideoSize = new System.Drawing.Size(320, 240);
                MultimediaManager.AutoAdjustCameraEncodeQuality = false;
                MultimediaManager.ChannelMode = OMCS.Passive.ChannelMode.HighSpeed;
                MultimediaManager.SecurityLogEnabled = false;
                // Can be -1 when no camera reports any capability.
                MultimediaManager.CameraDeviceIndex = GetCameraIndex();
                // The microphone and speaker indices come from app settings. A missing or
                // non-numeric entry throws.
                MultimediaManager.MicrophoneDeviceIndex = int.Parse(ConfigurationManager.AppSettings["MicrophoneIndex"]);
                MultimediaManager.SpeakerIndex = int.Parse(ConfigurationManager.AppSettings["SpeakerIndex"]);
                MultimediaManager.DesktopEncodeQuality = 3;
                MultimediaManager.Initialize(this.OwnerID, "", iPString.Trim(), int.Parse(p.Trim()));
                // Joining requires the manager to be initialized first, which the call above does.
                this._ChatGroup = MultimediaManager.ChatGroupEntrance.Join(OMCS.Contracts.ChatType.MultiChat, this._CurrentGroupID);

                //添加多媒体、聊天、文件发送的业务逻辑
                RapidPassiveEngine.ConnectionInterrupted += new CbGeneric(rapidPassiveEngine_ConnectionInterrupted);
                RapidPassiveEngine.ConnectionRebuildStart += new CbGeneric(rapidPassiveEngine_ConnectionRebuildStart);
                RapidPassiveEngine.RelogonCompleted += new CbGeneric<ESPlus.Application.Basic.LogonResponse>(rapidPassiveEngine_RelogonCompleted);
                RapidPassiveEngine.BasicOutter.BeingPushedOut += new CbGeneric(OnBeingPushedOut);
                RapidPassiveEngine.GroupOutter.GroupmateConnected += new CbGeneric<string>(OnGroupmateConnected);
                RapidPassiveEngine.GroupOutter.GroupmateOffline += new CbGeneric<string>(OnGroupmateOffline);
                RapidPassiveEngine.GroupOutter.BroadcastReceived += new CbGeneric<string, string, int, byte[]>(GroupOutter_BroadcastReceived);

                // The chat control sends through the same group outter. Incoming type 100
                // broadcasts are passed to it by GroupOutter_BroadcastReceived.
                chatControl.Initialize(this.OwnerID, this._CurrentGroupID, RapidPassiveEngine.GroupOutter, RapidPassiveEngine.CustomizeOutter);

                MultiVideoChatContainerEx = new MultiVideoChatting.MultiVideoChatContainerEx();
                // The join and exit handlers are attached before Initialize, so the container can
                // raise them from then on.
                MultiVideoChatContainerEx.OtherPersonJoin += new CbGeneric<IChatUnit>(multiVideoChatContainerEx_OtherPersonJoin);
                MultiVideoChatContainerEx.OtherPersonExit += new CbGeneric<string>(MultiVideoChatContainerEx_OtherPersonExit);
                // Receives the MyDetailInfo found by GetAllUserDetailInfo.
                MultiVideoChatContainerEx.Initialize(this.MultimediaManager, this._CurrentGroupID, MyDetailInfo, false);
                this.wfPersonList.Child = MultiVideoChatContainerEx;
                // The count shown is read right after the container is initialized.
                this._MeetingCount = MultiVideoChatContainerEx.OnlineCount;
                tb1.Text = string.Format("参与人员（{0}人）", this._MeetingCount);
            }
            catch
            {
                // Rethrows unchanged, so the constructor fails with the original exception.
                throw;
            }
        }

        void MultiVideoChatContainerEx_OtherPersonExit(string memberID)
        {
            // Clears the video panel only when the member leaving is the teacher currently shown.
            // The whiteboard is left in place.
            if (TeacherPanel.IsConnected)
            {
                if (TeacherPanel.MemberID == memberID)
                    pnlTeacher.Children.Clear();
            }
        }

        void multiVideoChatContainerEx_OtherPersonJoin(OMCS.Passive.MultiChat.IChatUnit unit)
        {
            //判断进入人员是否是教师
            UserDetailInfo TempUserDetailInfo = LstAllUserDetailInfo.Find(t => t.MemberID == unit.MemberID);
            // The participant's detail record is added to the queue under the new chat unit.
            MultiVideoChatContainerEx.OnlineUserQueue.Add(unit, TempUserDetailInfo);
            if (unit.MemberID == TempUserDetailInfo.MemberID)
            {
                // A joining teacher replaces the panel content. The grid is cleared first so the
                // panel is never added twice, and the whiteboard is added only if it is not
                // already present.
                if (TempUserDetailInfo.IsTeacher)//如果是老师
                {
                    pnlTeacher.Children.Clear();
                    TeacherPanel.Width = 500;
                    TeacherPanel.Height = 300;
                    pnlTeacher.Children.Add(TeacherPanel);
                    TeacherPanel.Init(unit, true, "");//播放本地视频
                    
                    TeacherWhiteBoardConnector.WatchingOnly = true;
                    TeacherWhiteBoardConnector.BeginConnect(unit.MemberID);
                    if (!grdWhiteBoard.Children.Contains(TeacherWhiteBoardConnector))
                        grdWhiteBoard.Children.Add(TeacherWhiteBoardConnector);
                }
                else if (MyDetailInfo.IsTeacher) //如果"远程人员"是老师,"我意外离开后 又回来的情况"
                {
                    //如果我（老师）正在分享课件，则发送998的广播
                    if (this._ScreenStatus)
                    {
                        RapidPassiveEngine.GroupOutter.Broadcast(this._CurrentGroupID, 998, null);
                    }
                    else
                    {
                        RapidPassiveEngine.GroupOutter.Broadcast(this._CurrentGroupID, 999, null);
                    }
                }
            }
            // Recounted after every join.
            this._MeetingCount = MultiVideoChatContainerEx.OnlineCount;
            tb1.Text = string.Format("参与人员（{0}人）", this._MeetingCount);
        }

        void rapidPassiveEngine_RelogonCompleted(ESPlus.Application.Basic.LogonResponse relogonResult)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new CbGeneric<ESPlus.Application.Basic.LogonResponse>(rapidPassiveEngine_RelogonCompleted), relogonResult);
                return;
            }
            // Neither logon outcome leads to any further action.
            if (relogonResult.LogonResult != ESPlus.Application.Basic.LogonResult.Succeed)
            {
                return;
            }
        }

        void rapidPassiveEngine_ConnectionRebuildStart()
        {
            // This handler only switches to the UI thread.
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new CbSimple(this.rapidPassiveEngine_ConnectionRebuildStart));
                return;
            }
        }

        void rapidPassiveEngine_ConnectionInterrupted()
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new CbSimple(this.rapidPassiveEngine_ConnectionInterrupted));
                return;
            }
            // Shared with OnBeingPushedOut, so a dropped connection and being pushed out are
            // handled the same way.
            this.OnDisconnected();
        }

        #region Event Handle

        private void OnDisconnected()
        {
        }

        public void OnGroupmateConnected(string memberID)
        {
            // Only switches to the UI thread.
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new CbGeneric<string>(OnGroupmateConnected), memberID);
                return;
            }
        }

        public void OnGroupmateOffline(string memberID)
        {
            // Only switches to the UI thread.
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new CbGeneric<string>(OnGroupmateOffline), memberID);
                return;
            }
        }

        private void GroupOutter_BroadcastReceived(string broadcastID, string groupID, int broadcastType, byte[] broadcastContent)
        {
            // Uses a synchronous Invoke, so the engine's thread waits until the UI thread has
            // handled the broadcast.
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new CbGeneric<string, string, int, byte[]>(GroupOutter_BroadcastReceived), broadcastID, groupID, broadcastType, broadcastContent);
                return;
            }
            // Broadcasts from any other group are ignored.
            if (groupID != this._CurrentGroupID)
            {
                return;
            }
            if (broadcastType == 100)
            {
                // The whole payload is deserialized as a TextChatContract and shown in the chat
                // control.
                TextChatContract content = (TextChatContract)SerializeHelper.DeserializeBytes(broadcastContent, 0, broadcastContent.Length);
                this.chatControl.ShowOtherTextChat(broadcastID, content);
            }

            if (broadcastType == 998 && TeacherPanel != null) //998 为老师的请求讲解开始
            {
                // Reconnects only when there is no desktop view or it is not connected. Repeated
                // 998 broadcasts, such as the teacher's rebroadcast on a join, leave a live view
                // alone.
                if (TeacherDesktop == null || TeacherDesktop.Connected == false)
                {
                    TeacherDesktop = new DesktopConnector();
                    // Connects to the desktop of the member shown in the teacher panel, not the
                    // member who sent the broadcast.
                    TeacherDesktop.BeginConnect(TeacherPanel.MemberID);
                    grdDesktop.Children.Clear();
                    grdDesktop.Children.Add(TeacherDesktop);
                }
            }
            else if (broadcastType == 999)//关闭老师的监控窗口
            {
                if (TeacherDesktop != null)
                {
                    // The disposed connector stays in the field. A later 998 replaces it once it
                    // reports that it is not connected.
                    TeacherDesktop.Disconnect();
                    TeacherDesktop.Dispose();
                }
                grdDesktop.Children.Clear();
            }
        }

        /// <summary>
        /// 当被挤号的时候
        /// </summary>
        public void OnBeingPushedOut()
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new CbGeneric(OnBeingPushedOut));
                return;
            }
            this.OnDisconnected();
        }
        #endregion

        #region Button o Click
       /// <summary>
       /// 离开
       /// </summary>
       /// <param name="sender"></param>
       /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Closing the window leads to Window_Unloaded, where all cleanup happens.
            this.Close();
        }
        //退出群组
        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            // Removing with a new delegate instance works because delegate removal matches on
            // target and method.
            _FileOutter.FileRequestReceived -= new ESPlus.Application.FileTransfering.CbFileRequestReceived(fileOutter_FileRequestReceived);//当 会话开起文件请求 的时候 【像文件接收方表示是否接收该文件】

            if (RapidPassiveEngine != null)
            {
                RapidPassiveEngine.ConnectionInterrupted -= new CbGeneric(rapidPassiveEngine_ConnectionInterrupted);
                RapidPassiveEngine.ConnectionRebuildStart -= new CbGeneric(rapidPassiveEngine_ConnectionRebuildStart);
                RapidPassiveEngine.RelogonCompleted -= new CbGeneric<ESPlus.Application.Basic.LogonResponse>(rapidPassiveEngine_RelogonCompleted);
                RapidPassiveEngine.BasicOutter.BeingPushedOut -= new CbGeneric(OnBeingPushedOut);
                RapidPassiveEngine.GroupOutter.GroupmateConnected -= new CbGeneric<string>(OnGroupmateConnected);
                RapidPassiveEngine.GroupOutter.GroupmateOffline -= new CbGeneric<string>(OnGroupmateOffline);
                RapidPassiveEngine.GroupOutter.BroadcastReceived -= new CbGeneric<string, string, int, byte[]>(GroupOutter_BroadcastReceived);
            }
            if (this.MultimediaManager != null)
            {
                // Leaves the multi-chat group before the manager is disposed, since leaving goes
                // through the manager.
                this.MultimediaManager.ChatGroupEntrance.Exit(OMCS.Contracts.ChatType.MultiChat, this._CurrentGroupID);
                this.MultimediaManager.Dispose();
            }
            
            if (this.MultiVideoChatContainerEx != null)
            {
                MultiVideoChatContainerEx.OtherPersonJoin -= new CbGeneric<OMCS.Passive.MultiChat.IChatUnit>(multiVideoChatContainerEx_OtherPersonJoin);
                MultiVideoChatContainerEx.OtherPersonExit -= new CbGeneric<string>(MultiVideoChatContainerEx_OtherPersonExit);
                MultiVideoChatContainerEx.Close();
            }
            if (TeacherPanel != null)
            {
                TeacherPanel.Disconnect();
            }
            if (TeacherWhiteBoardConnector != null)
            {
                TeacherWhiteBoardConnector.Disconnect();
            }
            if (this.timer != null)
            {
                // A non-null timer means a recording is in progress. Stopping it here finalizes
                // the MP4. DisposeTimer clears the field, so a recording already stopped by the
                // button is not stopped twice.
                StopRecording();
            }


        }

        private void Window_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                // DragMove is only valid while the left button is down, hence the check.
                this.DragMove();
            }
        }

        private void btnShareMyScreen_Click(object sender, RoutedEventArgs e)
        {
            // Only the teacher can share. The button text acts as the state and must exactly match
            // the two literals compared here.
            if (MyDetailInfo.IsTeacher)
            {
                if (btnShareMyScreen.Content.ToString() == "分享我的屏幕")
                {
                    TeacherDesktop = new DesktopConnector();
                    btnShareMyScreen.Content = "取消分享屏幕";
                    TeacherDesktop.BeginConnect(MyDetailInfo.MemberID);
                    grdDesktop.Children.Add(TeacherDesktop);
                    // Students receiving 998 connect to the teacher's desktop. _ScreenStatus lets
                    // multiVideoChatContainerEx_OtherPersonJoin tell latecomers about it.
                    RapidPassiveEngine.GroupOutter.Broadcast(this._CurrentGroupID, 998, null);
                    _ScreenStatus = true;
                }
                else if (btnShareMyScreen.Content.ToString() == "取消分享屏幕")
                {
                    TeacherDesktop.Disconnect();
                    TeacherDesktop.Dispose();
                    btnShareMyScreen.Content = "分享我的屏幕";
                    grdDesktop.Children.Clear();
                    _ScreenStatus = false;

                    // The 999 broadcast tells the other members to close their desktop view.
                    RapidPassiveEngine.GroupOutter.Broadcast(this._CurrentGroupID, 999, null);
                }
            }
        }

        #region 录制课程
        /// <summary>
        /// Non-null only while a recording is running. Window_Unloaded checks it to decide whether
        /// to stop recording.
        /// </summary>
        DispatcherTimer timer = null;
        private void EnableTimer()
        {
            timer = new DispatcherTimer();
            // Ticks once per second, and each tick shows the time elapsed since _RecordTime.
            timer.Interval = new TimeSpan(0, 0, 1);
            timer.Tick += new EventHandler(timer_Tick);
            _RecordTime = System.DateTime.Now;
            timer.Start();
        }
        /// <summary>
        /// 停止录制：停止计时器，释放音视频采集并关闭录制文件
        /// </summary>
        private void StopRecording()
        {
            //停止计时器
            DisposeTimer();

            // Assumes the start branch of btnBeginRecord_Click has created both capturers and the
            // file maker. Capture stops before Close so no frames are added to a closed file.
            this.AudioCapturer.Stop();
            this.AudioCapturer.Dispose();
            this.VideoCapturer.Stop();
            this.VideoCapturer.Dispose();
            this.VideoFileMaker.Close(true);
        }

        private void DisposeTimer()
        {
            if (timer != null)
            {
                // Resets the elapsed-time display, then nulls the field to mark that no recording
                // is running.
                tbTime.Text = "00:00:00";
                timer.Stop();
                timer = null;
            }
        }

        DateTime _RecordTime;
        void timer_Tick(object sender, EventArgs e)
        {
            TimeSpan timeSpan = System.DateTime.Now - _RecordTime;
            // One hour, two minutes and five seconds shows as "01:02:05". The hh part is hours
            // within a day, so whole days are not shown.
            this.tbTime.Text = timeSpan.ToString(@"hh\:mm\:ss");
        }

        /// <summary>
        /// Holds the latest captured frame as its BackgroundImage. DisplayVideo disposes each frame
        /// it replaces.
        /// </summary>
        System.Windows.Forms.PictureBox RecordPictureBox=new System.Windows.Forms.PictureBox();
        ICapturer AudioCapturer;
        ICapturer VideoCapturer;
        VideoFileMaker VideoFileMaker;
        private void btnBeginRecord_Click(object sender, RoutedEventArgs e)
        {
            // The button text is the recording state. The start branch replaces it first so the
            // next click stops the recording.
            if (this.btnBeginRecord.Content.ToString() == "开始录制课程")
            {
                this.btnBeginRecord.Content = "停止录制课程";

                //启动计时器
                EnableTimer();

                // Reads the same MicrophoneIndex setting that Initialize uses for the meeting.
                this.AudioCapturer = Oraycn.MCapture.CapturerFactory.CreateMicrophoneCapturer(int.Parse(ConfigurationManager.AppSettings["MicrophoneIndex"]));
                (this.AudioCapturer as Oraycn.MCapture.IMicrophoneCapturer).AudioCaptured += new ESBasic.CbGeneric<byte[]>(AudioCaptured);

                //启动屏幕捕捉模块
                int frameRate = 15;
                // This 640x480 value is overwritten with the primary screen size before the file
                // maker uses it. A 1920x1080 screen therefore records at 1920x1080.
                System.Drawing.Size revolution = new System.Drawing.Size(640, 480);
                // Captures at 15 frames per second, the same rate given to the file maker so that
                // frame timing matches.
                this.VideoCapturer = Oraycn.MCapture.CapturerFactory.CreateDesktopCapturer(frameRate, false);
                this.VideoCapturer.CaptureError += new ESBasic.CbGeneric<Exception>(VideoCapturer_CaptureError);
                (this.VideoCapturer as Oraycn.MCapture.IDesktopCapturer).ImageCaptured += new ESBasic.CbGeneric<System.Drawing.Bitmap>(this.ImageCaptured);

                //启动合并音视频模块
                revolution = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Size; //录像为全屏分辨率
                // The file maker encodes the audio as mono AAC at 16000 samples per second.
                int samplesPerSecond = 16000;
                int channels = 1;
                this.VideoFileMaker = new VideoFileMaker();
                this.VideoFileMaker.AutoDisposeVideoFrame = true;
                // The name is the start time in yyyyMMddHHmmss form, 14 digits plus ".mp4".
                // Because it lands in the course folder, GetMyFiles lists it on the next refresh.
                this.VideoFileMaker.Initialize(_MyFilePath + "\\" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".mp4",Oraycn.MFile.VideoCodecType.H264, revolution.Width, revolution.Height, frameRate, Oraycn.MFile.AudioCodecType.AAC, samplesPerSecond, channels, true);
                //启动所有模块
                this.AudioCapturer.Start();
                // Both capturers start only after the file maker is initialized, because their
                // callbacks add frames to it immediately.
                this.VideoCapturer.Start();
            }
            else if (this.btnBeginRecord.Content.ToString() == "停止录制课程")
            {
                try
                {

                    this.btnBeginRecord.Content = "开始录制课程";

                    // Stops the capture, closes the file and clears the timer, then clears the
                    // preview on a pool thread.
                    StopRecording();

                    //让image释放掉已分配的资源
                    ESBasic.CbGeneric after = new CbGeneric(AfterStop);
                    // Delegate BeginInvoke runs AfterStop on a thread-pool thread.
                    after.BeginInvoke(null, null);
                }
                catch
                {
                    // Rethrows unchanged, so the exception reaches the caller of the click
                    // handler.
                    throw;
                }
            }
        }

        /// <summary>
        /// 运行出错
        /// </summary>
        void VideoCapturer_CaptureError(Exception obj)
        {
        }

        //让image释放掉已分配的资源
        void AfterStop()
        {
            // On the pool thread it waits one second, then re-runs itself on the UI thread, where
            // it clears the preview image.
            if (!this.Dispatcher.CheckAccess())
            {
                Thread.Sleep(1000);
                this.Dispatcher.Invoke(new CbGeneric(AfterStop));
                return;
            }

            RecordPictureBox.BackgroundImage = null;
            RecordPictureBox.Invalidate();
        }

        private void DisplayVideo(System.Drawing.Bitmap img)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                // BeginInvoke queues the frame without blocking the capture thread.
                this.Dispatcher.BeginInvoke(new CbGeneric<System.Drawing.Bitmap>(this.DisplayVideo), img);
                return;
            }
            // The new frame is swapped in first, and only then is the previous one disposed.
            System.Drawing.Bitmap oldImage = this.RecordPictureBox.BackgroundImage as System.Drawing.Bitmap;
            this.RecordPictureBox.BackgroundImage = img;
            if (oldImage != null)
            {
                oldImage.Dispose();
            }
        }
        private void ImageCaptured(System.Drawing.Bitmap img)
        {
            // The file maker is set to dispose each frame it receives, so the preview gets its own
            // clone. DisplayVideo disposes that clone when the next frame arrives.
            this.DisplayVideo((System.Drawing.Bitmap)img.Clone());
            this.VideoFileMaker.AddVideoFrame(img);
        }
        private void AudioCaptured(byte[] audioData)
        {
            // Microphone data goes straight into the file maker with no buffering here.
            this.VideoFileMaker.AddAudioFrame(audioData);
        }
        #endregion


        #endregion

        /// <summary>
        /// A tab change triggers no action.
        /// </summary>
        private void tabRemoteTrain_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

    }
}
