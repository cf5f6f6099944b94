/*
 * A WPF user control that lists one patient's files by merging a server listing with a local
 * folder. It offers per-selection menu commands to download, open, reveal, re-download, delete,
 * delete from FTP and upload, and it copies dropped or imported files into the patient's local
 * folder. Downloads run from DownloadFile through DealDownload to DownloadServer. That step
 * records each server/local pair in PatientDownloadRecords.xml under a shared static lock, then
 * starts a DownloadItem whose transfer runs AsyncTaskDownloadFileToStream. Drag-and-drop copies
 * run on a background task, report progress through EventAggregator, and can be cancelled through
 * a subscribed event.
 */
namespace AlneDor.Client.Base.BaseControl
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Net.Ftp;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Input;
    using System.Xml.Linq;
    using Microsoft.Win32;
    using AlneDor.Client.Base;
    using AlneDor.Client.Base.BaseForm;
    using AlneDor.Config;
    using Service = AlneDor.Config.Service;
    using AlneDor.Config.Common;
    using AlneDor.Framework.Services;
    using AlneDor.IServices.Common;
    using AlneDor.Model.Parameter;
    using AlneDor.MvvmFrame.Auxiliary;
    using AlneDor.Toolkit;
    using MessageBox = AlneDor.Toolkit.MessageBox;

    /// <summary>
    /// FolderManagement.xaml 的交互逻辑
    /// </summary>
    public partial class FolderManagement : System.Windows.Controls.UserControl
    {
        // 绝对路径
        private static string LocalPath = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// Serializes every read-modify-write of the download-records XML done by
        /// ClearRecordsForXml and WriteRecordsIntoXml. It is static, so all instances and all
        /// worker tasks share it. WriteRecordsIntoXml calls ClearRecordsForXml while already
        /// holding it; a C# lock is re-entrant on the same thread, so that nested call does not
        /// block.
        /// </summary>
        private static readonly object _recordsXmlLock = new object();

        /// <summary>
        /// Set by each AsyncTaskCopyFiles call to cancel that call's token source, so only the most
        /// recently started copy can be cancelled. The subscription made in SubscribeInit invokes
        /// it.
        /// </summary>
        private System.Action _copyFileCancelAction = null;

        /// <summary>
        /// Init runs before DataContext is assigned, so the command properties, which raise no
        /// change notification, already hold their commands when bindings first read them.
        /// </summary>
        public FolderManagement()
        {
            InitializeComponent();
            Init();
            this.DataContext = this;
            SubscribeInit();
        }

        #region 依赖属性
        /// <summary>
        /// 是否显示文件夹
        /// </summary>
        public static readonly DependencyProperty IsShowFolderProperty =
                DependencyProperty.Register("IsShowFolder", typeof(bool), typeof(AlneDor.Client.Base.BaseControl.FolderManagement), new PropertyMetadata(true));
        public bool IsShowFolder
        {
            get { return (bool)GetValue(IsShowFolderProperty); }
            set { SetValue(IsShowFolderProperty, value); }
        }

        /// <summary>
        /// 当前病人号
        /// </summary>
        public static readonly DependencyProperty PatientKeyProperty =
                DependencyProperty.Register("PatientKey", typeof(int), typeof(AlneDor.Client.Base.BaseControl.FolderManagement), new PropertyMetadata(0));
        /// <summary>
        /// Defaults to 0. It names the patient's local folder, the FTP folder and the
        /// Patient&lt;id&gt; record element. WriteRecordsIntoXml ignores any value of zero or less,
        /// so no download record is written for the default.
        /// </summary>
        public int PatientKey
        {
            get { return (int)GetValue(PatientKeyProperty); }
            set { SetValue(PatientKeyProperty, value); }
        }

        /// <summary>
        /// 当前目录
        /// </summary>
        public static readonly DependencyProperty PathProperty =
                DependencyProperty.Register("Path", typeof(string), typeof(AlneDor.Client.Base.BaseControl.FolderManagement), new PropertyMetadata(null));
        /// <summary>
        /// This property hides System.IO.Path inside the class, which is why IsInsideFolder writes
        /// System.IO.Path in full. Its value is joined under the patient folder as the drop target
        /// and is stored as FileType on cache entries, which DeleteDownloadItem and the completion
        /// callback match on.
        /// </summary>
        public string Path
        {
            get { return (string)GetValue(PathProperty); }
            set { SetValue(PathProperty, value); }
        }
        #endregion

        #region 属性

        /// <summary>
        /// 加载公共文件等待窗口标志
        /// </summary>
        private KeyValuePair<string, bool> _busyIndicator = new KeyValuePair<string, bool>(string.Empty, false);
        /// <summary>
        /// Key is the message to show and Value is the show flag. Each operation that sets it
        /// resets it to an empty message with false when its work ends.
        /// </summary>
        public KeyValuePair<string, bool> BusyIndicator
        {
            get { return _busyIndicator; }
            set { _busyIndicator = value; }
        }

        /// <summary>
        /// 当前目录文件集合
        /// </summary>
        private ObservableCollection<FileTempate> _currentFileList = new ObservableCollection<FileTempate>();
        /// <summary>
        /// Replaced wholesale on the UI thread by GetFileSystemList. Input inserts new entries at
        /// index 0, and DealDlControlAndDlList removes single entries.
        /// </summary>
        public ObservableCollection<FileTempate> CurrentFileList
        {
            get { return _currentFileList; }
            set { _currentFileList = value; }
        }

        /// <summary>
        /// 当前菜单命令集合
        /// </summary>
        private ObservableCollection<CommandInfo> _menuCommandList = new ObservableCollection<CommandInfo>();
        public ObservableCollection<CommandInfo> MenuCommandList
        {
            get { return _menuCommandList; }
            set { _menuCommandList = value; }
        }

        /// <summary>
        /// 当前下载任务列表
        /// </summary>
        private ObservableCollection<DownloadItem> _downloadItems = new ObservableCollection<DownloadItem>();
        /// <summary>
        /// DownloadServer adds items on the UI thread and its completion callback removes them by
        /// reference. DeleteDownloadItem finds items by URL instead, which is the server folder
        /// joined to the file name with a backslash.
        /// </summary>
        public ObservableCollection<DownloadItem> DownloadItems
        {
            get { return _downloadItems; }
            set { _downloadItems = value; }
        }

        /// <summary>
        /// 是否需要弹出下载列表
        /// </summary>
        private bool _isShowDownloadForm = false;
        /// <summary>
        /// Flipped or set through DealDlControlAndDlList using its numeric codes, and forced to
        /// true when DeleteDownloadItem removes an entry.
        /// </summary>
        public bool IsShowDownloadForm
        {
            get { return _isShowDownloadForm; }
            set { _isShowDownloadForm = value; }
        }
        #endregion

        #region
        #region 设置公共文件下载列表
        private static List<FileSystemTempate> LocalFileList;
        #endregion
        #endregion

        #region 订阅事件初始化
        /// <summary>
        /// Listens on a named channel; only the exact payload "CancelCopyDynamic" triggers a
        /// cancel, and any other string on that channel is ignored.
        /// </summary>
        private void SubscribeInit()
        {
            EventAggregator.Default.Subscribe<string>(this, "DoctorPatientCommunicationViewModel-CancelCopyDynamic",
                (str) =>
                {
                    if (str == "CancelCopyDynamic")
                        _copyFileCancelAction();
                });
        }
        #endregion

        #region 命令

        #region LoadedCommand

        /// <summary>
        /// Each command field below is assigned once in Init and read by the bindings and by
        /// GetCommands and GetListCommands.
        /// </summary>
        ICommand _loadedCommand = null;

        /// <summary>
        /// 获取Loaded命令。
        /// </summary>
        public ICommand LoadedCommand { get { return _loadedCommand; } private set { _loadedCommand = value; } }

        #endregion

        #region DetermineFileHandleCommand

        ICommand _determineFileHandleCommand = null;

        /// <summary>
        /// 获取选中的文件处理命令
        /// </summary>
        public ICommand DetermineFileHandleCommand { get { return _determineFileHandleCommand; } private set { _determineFileHandleCommand = value; } }

        #endregion

        #region DownloadFileCommand

        ICommand _downloadFileCommand = null;

        /// <summary>
        /// 获取下载文件命令。
        /// </summary>
        public ICommand DownloadFileCommand { get { return _downloadFileCommand; } private set { _downloadFileCommand = value; } }

        #endregion

        #region ReDownloadFileCommand

        ICommand _reDownloadFileCommand = null;

        /// <summary>
        /// 获取重新下载文件命令。
        /// </summary>
        public ICommand ReDownloadFileCommand { get { return _reDownloadFileCommand; } private set { _reDownloadFileCommand = value; } }

        #endregion

        #region OpenFileCommand

        ICommand _openFileCommand = null;

        /// <summary>
        /// 获取打开文件命令。
        /// </summary>
        public ICommand OpenFileCommand { get { return _openFileCommand; } private set { _openFileCommand = value; } }

        #endregion

        #region OpenRootDirectoryCommand

        ICommand _openRootDirectoryCommand = null;

        /// <summary>
        /// 获取打开文件所在文件夹命令。
        /// </summary>
        public ICommand OpenRootDirectoryCommand { get { return _openRootDirectoryCommand; } private set { _openRootDirectoryCommand = value; } }

        #endregion

        #region DeleteFileCommand

        ICommand _deleteFileCommand = null;

        /// <summary>
        /// 获取删除文件命令。
        /// </summary>
        public ICommand DeleteFileCommand { get { return _deleteFileCommand; } private set { _deleteFileCommand = value; } }

        #endregion

        #region GetMenuCommandsCommand

        ICommand _getMenuCommandsCommand = null;

        /// <summary>
        /// 获取得到菜单命令
        /// </summary>
        public ICommand GetMenuCommandsCommand { get { return _getMenuCommandsCommand; } private set { _getMenuCommandsCommand = value; } }

        #endregion

        #region UpLoadFileCommand

        ICommand _upLoadFileCommand = null;

        /// <summary>
        /// 上传文件
        /// </summary>
        public ICommand UpLoadFileCommand { get { return _upLoadFileCommand; } private set { _upLoadFileCommand = value; } }

        #endregion

        #region DeleteServerFileCommand

        ICommand _deleteServerFileCommand = null;

        /// <summary>
        /// 删除服务器文件
        /// </summary>
        public ICommand DeleteServerFileCommand { get { return _deleteServerFileCommand; } private set { _deleteServerFileCommand = value; } }

        #endregion

        #region RefreshFileListCommand

        ICommand _refreshFileListCommand = null;

        /// <summary>
        /// 刷新文件列表
        /// </summary>
        public ICommand RefreshFileListCommand { get { return _refreshFileListCommand; } private set { _refreshFileListCommand = value; } }

        #endregion

        #region InputCommand

        ICommand _inputCommand = null;

        /// <summary>
        /// 导入文件
        /// </summary>
        public ICommand InputCommand { get { return _inputCommand; } private set { _inputCommand = value; } }

        #endregion

        #region ListBoxDropCommand

        ICommand _listBoxDropCommand = null;

        /// <summary>
        /// 拖动文件进列表
        /// </summary>
        public ICommand ListBoxDropCommand { get { return _listBoxDropCommand; } private set { _listBoxDropCommand = value; } }

        #endregion
        #endregion

        #region 工具方法

        /// <summary>
        /// 获取本地路径下的文件信息集合
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private static List<FileSystemTempate> GetLocalFileSystemList(string path, string patName = "", string sex = "")
        {
            // Returns one entry per file and one per subdirectory of path; a missing directory
            // gives an empty list. With no name or sex filter every file is kept. Otherwise the
            // file name is split on '-'. For example "P01-M-a.pdf" splits to P01, M, a.pdf. It
            // matches patName "P01" with no sex, or with sex "M", but not with sex "F". When only
            // sex is given, no file passes. Subdirectories are always kept, whatever the filter.
            List<FileSystemTempate> TempList = new List<FileSystemTempate>();

            DirectoryInfo d = new DirectoryInfo(path);
            if (d.Exists)
            {
                FileSystemInfo[] Files = d.GetFileSystemInfos();
                foreach (var item in Files)
                {
                    var temp = item as FileInfo;
                    if (temp != null)
                    {
                        if (string.IsNullOrWhiteSpace(patName) && string.IsNullOrWhiteSpace(sex))
                        {
                            // A new FileInfo is built so that the FileInfo overload of
                            // GetFileSystemInfo is chosen, since overloads are picked by static
                            // type at compile time.
                            TempList.Add(GetFileSystemInfo(new FileInfo(temp.DirectoryName + @"\" + temp.Name)));
                        }
                        else
                        {
                            if (!string.IsNullOrWhiteSpace(patName))
                            {
                                var patInfos = temp.Name.Split('-');

                                if (string.IsNullOrWhiteSpace(sex) && patInfos[0] == patName)
                                {
                                    TempList.Add(GetFileSystemInfo(new FileInfo(temp.DirectoryName + @"\" + temp.Name)));
                                }
                                else if (patInfos.Count() > 1 && patInfos[0] == patName && patInfos[1] == sex)
                                {
                                    TempList.Add(GetFileSystemInfo(new FileInfo(temp.DirectoryName + @"\" + temp.Name)));
                                }
                            }
                        }
                    }
                    else
                    {
                        // Here item is typed FileSystemInfo, so the folder overload runs. It marks
                        // IsFolder and stores the folder's own full path.
                        TempList.Add(GetFileSystemInfo(item));
                    }
                }
            }

            return TempList;
        }

        /// <summary>
        /// 文件类型组装数据
        /// </summary>
        /// <param name="fi"></param>
        /// <returns></returns>
        private static FileSystemTempate GetFileSystemInfo(FileInfo fi)
        {
            // For files, FilePath is the containing directory, not the full path, and Length is
            // kept so that CountSize can format it later.
            FileSystemTempate info = new FileSystemTempate
            {
                Name = fi.Name,
                CreationTime = fi.CreationTime,
                LastWriteTime = fi.LastWriteTime,
                Length = fi.Length,
                FilePath = fi.DirectoryName,
            };

            return info;
        }

        /// <summary>
        /// 文件夹类型组装数据
        /// </summary>
        /// <param name="fi"></param>
        /// <returns></returns>
        private static FileSystemTempate GetFileSystemInfo(FileSystemInfo fsi)
        {
            // For folders, FilePath is the folder's own full path and Length keeps its default of
            // zero.
            FileSystemTempate info = new FileSystemTempate
            {
                Name = fsi.Name,
                CreationTime = fsi.CreationTime,
                LastWriteTime = fsi.LastWriteTime,
                IsFolder = true,
                FilePath = fsi.FullName
            };

            return info;
        }

        /// <summary>
        /// 文件类型组装数据
        /// </summary>
        /// <param name="fi"></param>
        /// <returns></returns>
        private static FileTempate GetFileInfo(FileSystemTempate info, int status, bool isLocalFile, string filePath, string fileLink = "")
        {
            // Builds a list entry from a listing entry. Status 0 means no local copy and 1 means a
            // local copy exists. FilePath is the local folder and FileLink is the server folder;
            // DownloadFile later joins each of them with Name.
            FileTempate fi = new FileTempate
            {
                Name = info.Name,
                CreationTime = info.CreationTime,
                LastWriteTime = info.LastWriteTime,
                FileSize = CountSize(info.Length),
                Status = status,
                IsLocalFile = isLocalFile,
                FilePath = filePath,
                FileLink = fileLink
            };

            return fi;
        }

        /// <summary>
        /// 文件类型组装数据
        /// </summary>
        /// <param name="fi"></param>
        /// <returns></returns>
        private static FileTempate GetFileInfo(FileInfo info, int status, bool isLocalFile, string filePath, string fileLink = "")
        {
            // Same shape built directly from a FileInfo; Input uses it for a freshly copied local
            // file.
            FileTempate fi = new FileTempate
            {
                Name = info.Name,
                CreationTime = info.CreationTime,
                LastWriteTime = info.LastWriteTime,
                FileSize = CountSize(info.Length),
                Status = status,
                IsLocalFile = isLocalFile,
                FilePath = filePath,
                FileLink = fileLink
            };

            return fi;
        }

        /// <summary>
        /// 计算文件或文件夹大小
        /// </summary>
        /// <param name="Size"></param>
        /// <returns></returns>
        private static string CountSize(long Size)
        {
            // Uses binary steps of 1024 with two decimals. For example, 500 gives "500.00 B", 1536
            // gives 1536/1024 = "1.50 KB", and 1048576 gives "1.00 MB". Zero or negative sizes
            // fall into the first branch and are shown in bytes.
            string temp = "";
            long num = 0;
            num = Size;
            if (num < 1024d)
                temp = num.ToString("F2") + " B";
            else if (num >= 1024 && num < 1048576/*1M*/)
                temp = (num / 1024d).ToString("F2") + " KB";
            else if (num >= 1048576 && num < 1073741824/*1G*/)
                temp = (num / 1024d / 1024d).ToString("F2") + " MB";
            else if (num >= 1073741824)
                temp = (num / 1024d / 1024d / 1024d).ToString("F2") + " GB";
            return temp;
        }

        /// <summary>
        /// 删除下载记录文件
        /// </summary>
        /// <param name="patID">病人ID</param>
        /// <param name="serverPath">服务器路径</param>
        /// <param name="localPath">本地路径</param>
        public static bool ClearRecordsForXml(int patID, string serverPath, string localPath)
        {
            // Removes every record that matches the patient, server path and local path, and saves
            // only when something was removed. It returns true only in that case. A patient id of
            // zero or less, an empty path, or an unloadable file gives false with nothing written.
            bool result = false;

            string xmlPath = AppDomain.CurrentDomain.BaseDirectory + @"ConfigFiles\PatientDownloadRecords.xml";
            lock (_recordsXmlLock)
            {
            // GetXml may prompt the user about a locked file and may delete an unparsable one, and
            // it does so while this lock is held.
            XDocument xml = GetXml(xmlPath);
            if (xml != null && xml.Root != null)
            {
                if (patID > 0 && !string.IsNullOrEmpty(localPath) && !string.IsNullOrEmpty(serverPath))
                {
                    // Records are nested as DownloadRecords / <name of the local file's parent
                    // folder> / Doctor<user code> / Patient<id>, with ServerPath and LocalPath
                    // attributes. For localPath "D:\data\12\ReportFile\a.pdf", the second level is
                    // "ReportFile". Both attributes must match exactly and case-sensitively.
                    var elements = from e in xml.Element(@"DownloadRecords").Elements(new FileInfo(localPath).Directory.Name).Elements("Doctor" + UserProfiles.UserCode).Elements("Patient" + patID.ToString())
                                   where e.Attribute("ServerPath").Value == serverPath && e.Attribute("LocalPath").Value == localPath
                                   select e;

                    if (elements.Count() > 0)
                    {
                        elements.Remove();
                        xml.Save(xmlPath);
                        result = true;
                    }
                }
            }
            }

            return result;
        }

        /// <summary>
        /// 防止重复文件存储
        /// </summary>
        /// <param name="patID"></param>
        /// <param name="serverPath"></param>
        /// <param name="localPath"></param>
        public static bool WriteRecordsIntoXml(int patID, string serverPath, string localPath)
        {
            // Makes sure exactly one record exists for the patient, server path and local path. It
            // creates the config folder, the document and any missing levels as needed. It returns
            // true when the record is already there or has been written. DownloadServer skips any
            // pair for which this returns false, so a failure here means that file is not
            // downloaded.
            bool result = false;

            try
            {
                // The if has no braces, so it governs the whole locked block; a patient id of zero
                // or less leaves result false without touching the disk.
                if (patID > 0)
                lock (_recordsXmlLock)
                {
                    XDocument xml = null;
                    string DirPath = AppDomain.CurrentDomain.BaseDirectory + "ConfigFiles";
                    if (!Directory.Exists(DirPath))
                    {
                        // A missing folder also means no file exists, so a new document is started
                        // in memory; nothing reaches disk until a record is added and saved.
                        Directory.CreateDirectory(DirPath);
                        //创建文件
                        xml = new XDocument(new XDeclaration("1.0", "utf-8", "yes"));
                        result = true;
                    }
                    else
                    {
                        if (!File.Exists(DirPath + @"\PatientDownloadRecords.xml"))
                        {
                            //创建文件
                            xml = new XDocument(new XDeclaration("1.0", "utf-8", "yes"));
                            result = true;
                        }
                        else
                        {
                            xml = GetXml(DirPath + @"\PatientDownloadRecords.xml");

                            result = xml != null;
                        }
                    }

                    // result is still false only when the file exists but GetXml returned null. If
                    // GetXml has deleted an unreadable file, the recursive call creates a new one;
                    // a file that stays locked after the prompt is not retried, so false is
                    // returned.
                    if (result)
                    {
                        // From here on, result means the record is in place, not that the document
                        // was obtained.
                        result = false;

                        if (xml != null)
                        {
                            if (!string.IsNullOrWhiteSpace(localPath))
                            {
                                // The same parent-folder name that ClearRecordsForXml uses, so
                                // both methods address the same node.
                                string dirName = new FileInfo(localPath).Directory.Name;

                                // Each missing level is added in turn, so later Element calls on
                                // the path DownloadRecords/dirName/Doctor<code> find a node.
                                if (!(xml.Descendants(@"DownloadRecords").Count() > 0))
                                    xml.Add(new XElement(@"DownloadRecords"));

                                if (!(xml.Element(@"DownloadRecords").Descendants(dirName).Count() > 0))
                                    xml.Element(@"DownloadRecords").Add(new XElement(dirName));

                                if (!(xml.Element(@"DownloadRecords").Elements(dirName).Descendants("Doctor" + UserProfiles.UserCode).Count() > 0))
                                    xml.Element(@"DownloadRecords").Element(dirName).Add(new XElement("Doctor" + UserProfiles.UserCode));

                                // The query is deferred, so each Count() below re-evaluates it
                                // against the current document.
                                var elements = from e in xml.Element(@"DownloadRecords").Elements(dirName).Elements("Doctor" + UserProfiles.UserCode).Elements("Patient" + patID.ToString())
                                               where e.Attribute("ServerPath").Value.Equals(serverPath) && e.Attribute("LocalPath").Value.Equals(localPath)
                                               select e;

                                // Exactly one match needs no write; zero matches append one record
                                // and save.
                                if (elements.Count() == 1)
                                {
                                    result = true;
                                }
                                else
                                {
                                    if (!(elements.Count() > 0))
                                    {
                                        xml.Element(@"DownloadRecords").Element(dirName).Element("Doctor" + UserProfiles.UserCode).Add(
                                    new XElement("Patient" + patID.ToString(),
                                        new XAttribute("ServerPath", serverPath),
                                        new XAttribute("LocalPath", localPath)
                                    )
                                );
                                        xml.Save(DirPath + @"\PatientDownloadRecords.xml");

                                        result = true;
                                    }
                                    else
                                    {
                                        // More than one match means duplicates. ClearRecordsForXml
                                        // removes all of them and saves, which re-enters the same
                                        // lock. The file is then reloaded, because the in-memory
                                        // document still holds the duplicates, and a single record
                                        // is added and saved.
                                        if (ClearRecordsForXml(patID, serverPath, localPath))
                                        {
                                            xml = GetXml(DirPath + @"\PatientDownloadRecords.xml");
                                            if (xml != null)
                                            {
                                                xml.Element(@"DownloadRecords").Element(dirName).Element("Doctor" + UserProfiles.UserCode).Add(
                                                    new XElement("Patient" + patID.ToString(),
                                                        new XAttribute("ServerPath", serverPath),
                                                        new XAttribute("LocalPath", localPath)
                                                    )
                                                );
                                                xml.Save(DirPath + @"\PatientDownloadRecords.xml");

                                                result = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (!File.Exists(DirPath + @"\PatientDownloadRecords.xml")) result = WriteRecordsIntoXml(patID, serverPath, localPath);
                }
            }
            catch (Exception ex)
            {
                // Any exception is shown and turned into false, which makes DownloadServer skip
                // that pair.
                FrmShowError.Show(ex);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// 确认文件是否被占用
        /// </summary>
        /// <param name="addressPath"></param>
        /// <returns></returns>
        private static bool ConfirmedFileIsOccupied(string addressPath)
        {
            // Tests for a lock by opening the file with FileShare.None; any exception counts as
            // occupied. An empty or missing path is never reported as occupied. When a lock is
            // found, the user may choose to have the blocking processes ended: handle.exe is run
            // on the path, its output is scanned for "pid: <digits>" entries, and each listed
            // process is killed. The method returns true only if the user declines or that attempt
            // throws.
            bool b = false;

            if (!string.IsNullOrWhiteSpace(addressPath) && File.Exists(addressPath))
            {
                FileStream fs = null;
                try
                {
                    fs = new FileStream(addressPath, FileMode.Open, FileAccess.Read, FileShare.None);
                }
                catch (Exception)
                {
                    b = true;
                }
                finally
                {
                    if (fs != null)
                    {
                        //关闭此流，并释放与之关联的所有资源
                        fs.Close();
                    }
                }
            }

            if (b)
            {
                //提示文件正在使用
                if (MessageBox.Show("重要文件正在被占用中，无法使用！是否强制解除文件占用？", "系统提示", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    // The flag is cleared before the release is attempted, so the result stays
                    // false unless the attempt throws.
                    b = false;

                    try
                    {
                        //解除文件占用
                        Process p = new Process();
                        p.StartInfo.FileName = "handle.exe";
                        p.StartInfo.Arguments = "\"" + addressPath + "\" /accepteula";
                        p.StartInfo.UseShellExecute = false;
                        p.StartInfo.RedirectStandardOutput = true;
                        p.Start();
                        string str = p.StandardOutput.ReadToEnd();
                        p.WaitForExit();
                        p.Dispose();
                        // The lookbehind needs "pid:" followed by whitespace and the lookahead
                        // needs trailing whitespace, so an output fragment such as "pid: 4321
                        // type: File" yields 4321.
                        string parttern = @"(?<=\s+pid:\s+)\b(\d+)\b(?=\s+)";
                        foreach (Match match in Regex.Matches(str, parttern))
                        {
                            //杀掉正在使用的进程  
                            Process.GetProcessById(int.Parse(match.Value)).Kill();
                        }
                    }
                    catch (Exception)
                    {
                        b = true;
                        MessageBox.Show("解除占用失败！", "系统友情提示");
                    }
                }
            }

            return b;
        }

        /// <summary>
        /// Returns null in three cases: the file is missing, it stays locked after the prompt, or
        /// it cannot be parsed. In the last case the file is deleted, so the next
        /// WriteRecordsIntoXml call starts a new document.
        /// </summary>
        public static XDocument GetXml(string xmlPath)
        {
            XDocument xml = null;

            if (File.Exists(xmlPath))
            {
                if (!ConfirmedFileIsOccupied(xmlPath))
                {
                    try
                    {
                        xml = XDocument.Load(xmlPath);
                    }
                    catch (Exception )
                    {
                        //加载失败，删除文件
                        File.Delete(xmlPath);
                    }
                }
            }

            return xml;
        }

        /// <summary>
        /// 计算文件夹或文件大小(字节)、文件数
        /// </summary>
        /// <param name="sourcePath"></param>
        /// <returns></returns>
        public static long ComputingFolderOrFileSize(string sourcePath, ref int count)
        {
            // Returns a byte total and adds to count once per call and once per file found in a
            // directory. For example, a folder holding files of 10 and 20 bytes plus a subfolder
            // with one 5-byte file returns 35. That adds 5 to count: one for the root, two for its
            // files, one for the subfolder call and one for its file. A missing path adds 1 and
            // returns 0.
            long totalBytes = 0;

            count++;

            if (Directory.Exists(sourcePath))
            {
                DirectoryInfo dirInfo = new DirectoryInfo(sourcePath);
                DirectoryInfo[] dirInfos = dirInfo.GetDirectories();
                FileInfo[] fileInfos = dirInfo.GetFiles();
                foreach (FileInfo fileInfo in fileInfos)
                {
                    totalBytes += fileInfo.Length;

                    count++;
                }
                foreach (DirectoryInfo item in dirInfos)
                {
                    totalBytes += ComputingFolderOrFileSize(item.FullName, ref count);
                }
            }
            else if (File.Exists(sourcePath))
            {
                FileInfo file = new FileInfo(sourcePath);
                // The attribute check compares the flags' text, so only a file whose attributes
                // are exactly Hidden plus Temporary is left out. Files found while walking a
                // directory are never checked this way.
                if (!file.Attributes.ToString().Equals("Hidden, Temporary"))
                {
                    totalBytes += file.Length;
                }
            }

            return totalBytes;
        }

        /// <summary>
        /// 删除下载列表单项内容
        /// </summary>
        /// <param name="serverPath"></param>
        /// <param name="localPath"></param>
        private void DeleteDownloadItem(string serverPath, string localPath)
        {
            // Removes a download entry only when it is complete or cancelled, so a running
            // transfer is never taken out of the list. It also removes the matching cache entry,
            // found by Path, PatientKey and item reference, and then makes sure the download panel
            // is shown.
            if (!string.IsNullOrWhiteSpace(serverPath) && !string.IsNullOrWhiteSpace(localPath))
            {
                // The URL is rebuilt as serverPath + "\" + file name, the same shape that
                // DownloadFile uses as its key.
                FileInfo fi = new FileInfo(localPath);
                // This matches a completed or canceled item with this URL. SingleOrDefault throws
                // if more than one item matches.
                var info = DownloadItems.SingleOrDefault(t => t.URL == serverPath + "\\" + fi.Name && (t.IsComplete || t.IsCanceled));//下载项已经存在
                if (info != null)
                {
                    Global.CacheDownloadItemsList.Remove(Global.CacheDownloadItemsList.SingleOrDefault(t => t.FileType == Path && t.PatID == PatientKey && t.ItemInfo == info));

                    DownloadItems.Remove(info);

                    if (!IsShowDownloadForm)
                        IsShowDownloadForm = true;
                }
            }
        }
        #endregion

        #region 命令处理方法

        /// <summary>
        /// 获取可以选择的菜单命令项集合
        /// </summary>
        /// <param name="param"></param>
        private void GetMenuCommands(object param)
        {
            // A single item enables commands from its own status. For a multi-selection, the items
            // are grouped into local-and-downloaded (temp_1), server-and-downloaded (temp_2) and
            // server-not-downloaded (temp_3). For example, one downloaded and one undownloaded
            // server file enable all four flags, while only local files disable download,
            // re-download and server delete. An empty selection leaves the current menu unchanged.
            if (param is FileTempate)
            {
                var item = param as FileTempate;

                MenuCommandList = GetCommands(item.Status, item.IsLocalFile);
            }
            else if (param is IList)
            {
                IList v = param as IList;

                List<FileTempate> SelectedList = new List<FileTempate>();
                foreach (var item in v)
                {
                    SelectedList.Add(item as FileTempate);
                }

                if (SelectedList.Count == 1)
                {
                    MenuCommandList = GetCommands(SelectedList.First().Status, SelectedList.First().IsLocalFile);
                }
                else if (SelectedList.Count > 1)
                {
                    // The six branches below cover every combination of empty and non-empty among
                    // the three groups, so a selection of two or more always gets a menu.
                    var temp_1 = SelectedList.FindAll(t => t.IsLocalFile && t.Status == 1);
                    var temp_2 = SelectedList.FindAll(t => !t.IsLocalFile && t.Status == 1);
                    var temp_3 = SelectedList.FindAll(t => !t.IsLocalFile && t.Status == 0);

                    if (temp_2.Count > 0 && temp_3.Count > 0)
                    {
                        MenuCommandList = GetListCommands(true, true, true, true);
                    }
                    else if (temp_1.Count > 0 && temp_2.Count <= 0 && temp_3.Count > 0)
                    {
                        MenuCommandList = GetListCommands(true, false, true, true);
                    }
                    else if (temp_2.Count > 0 && temp_3.Count <= 0)
                    {
                        MenuCommandList = GetListCommands(false, true, true, true);
                    }
                    else if (temp_1.Count > 0 && temp_2.Count <= 0 && temp_3.Count <= 0)
                    {
                        MenuCommandList = GetListCommands(false, false, true, false);
                    }
                    else if (temp_1.Count <= 0 && temp_2.Count <= 0 && temp_3.Count > 0)
                    {
                        MenuCommandList = GetListCommands(true, false, false, true);
                    }
                    else if (temp_1.Count <= 0 && temp_2.Count <= 0 && temp_3.Count <= 0)
                    {
                        MenuCommandList = GetListCommands(false, false, false, false);
                    }
                }
            }
        }

        /// <summary>
        /// Always returns the same seven entries in a fixed order and varies only which are
        /// enabled. A not-downloaded server file (status 0) enables only download and server
        /// delete. A local downloaded file enables open, open location, delete and upload.
        /// </summary>
        private ObservableCollection<CommandInfo> GetCommands(int fileStatus, bool isLocalFile)
        {
            return new ObservableCollection<CommandInfo>()
            {
                new CommandInfo { CmdName = "下载", Command = DownloadFileCommand, IsCmdEditable = fileStatus == 0 && !isLocalFile },
                new CommandInfo { CmdName = "打开", Command = OpenFileCommand, IsCmdEditable = fileStatus == 1 },
                new CommandInfo { CmdName = "打开文件位置", Command = OpenRootDirectoryCommand, IsCmdEditable = fileStatus == 1 },
                new CommandInfo { CmdName = "重新下载", Command = ReDownloadFileCommand, IsCmdEditable = fileStatus == 1 && !isLocalFile },
                new CommandInfo { CmdName = "删除", Command = DeleteFileCommand, IsCmdEditable = fileStatus == 1 },
                new CommandInfo { CmdName = "删除服务器文件", Command = DeleteServerFileCommand, IsCmdEditable = !isLocalFile },
                new CommandInfo { CmdName = "上传至服务器", Command = UpLoadFileCommand, IsCmdEditable = fileStatus == 1 }
            };
        }

        /// <summary>
        /// canOpen drives open, open location, local delete and upload together, so a
        /// multi-selection enables or disables those four as a set.
        /// </summary>
        private ObservableCollection<CommandInfo> GetListCommands(bool canDownload, bool canReDownload, bool canOpen, bool canDelSer)
        {
            return new ObservableCollection<CommandInfo>()
            {
                new CommandInfo { CmdName = "下载", Command = DownloadFileCommand, IsCmdEditable = canDownload },
                new CommandInfo { CmdName = "打开", Command = OpenFileCommand, IsCmdEditable = canOpen },
                new CommandInfo { CmdName = "打开文件位置", Command = OpenRootDirectoryCommand, IsCmdEditable = canOpen },
                new CommandInfo { CmdName = "重新下载", Command = ReDownloadFileCommand, IsCmdEditable = canReDownload },
                new CommandInfo { CmdName = "删除", Command = DeleteFileCommand, IsCmdEditable = canOpen },
                new CommandInfo { CmdName = "删除服务器文件", Command = DeleteServerFileCommand, IsCmdEditable = canDelSer },
                new CommandInfo { CmdName = "上传至服务器", Command = UpLoadFileCommand, IsCmdEditable = canOpen }
            };
        }

        /// <summary>
        /// 处理对集合和对视图控件中的标记
        /// </summary>
        /// <param name="isShow"></param>
        /// <param name="info"></param>
        private void DealDlControlAndDlList(int isShow, FileTempate info = null)
        {
            if (isShow > 0)
            {
                if (isShow == 3)
                    IsShowDownloadForm = !IsShowDownloadForm;
                else if(IsShowDownloadForm == !(isShow == 1)) IsShowDownloadForm = isShow == 1;
            }

            if (info != null) CurrentFileList.Remove(info);
        }

        /// <summary>
        /// 处理文件
        /// </summary>
        /// <param name="param"></param>
        private void DetermineFileHandle(object param)
        {
            // Status 1 opens the local copy and status 0 starts a download; any other status does
            // nothing.
            if (param is FileTempate)
            {//选中文件处理
                var info = param as FileTempate;
                if (info.Status == 1)
                {
                    OpenFile(info);
                }
                else if (info.Status == 0)
                {
                    DownloadFile(info);
                }
            }
        }

        /// <summary>
        /// 处理下载服务器文件
        /// </summary>
        /// <param name="param"></param>
        private void DownloadFile(object param)
        {
            // A null parameter does not download; it toggles the download panel. Otherwise each
            // pair is built with the server URL (FileLink\Name) as key and the local path
            // (FilePath\Name) as value. Local-only files, entries missing a link, folder or name,
            // and names that resolve outside FilePath are left out. An empty list makes
            // DealDownload toggle the panel.
            if (param != null)
            {
                List<KeyValuePair<string, string>> serverPathTolocalPath = new List<KeyValuePair<string, string>>();

                FileTempate info;
                if (param is FileTempate)
                {
                    info = param as FileTempate;
                    if (!info.IsLocalFile && !string.IsNullOrWhiteSpace(info.FileLink) && !string.IsNullOrWhiteSpace(info.FilePath) && !string.IsNullOrWhiteSpace(info.Name)
                        && IsInsideFolder(info.FilePath, info.FilePath + @"\" + info.Name))
                        serverPathTolocalPath.Add(new KeyValuePair<string, string>(info.FileLink + @"\" + info.Name, info.FilePath + @"\" + info.Name));
                }
                else if (param is IList)
                {
                    IList controlSelectedList = param as IList;

                    foreach (var item in controlSelectedList)
                    {
                        info = item as FileTempate;
                        if (!info.IsLocalFile && !string.IsNullOrWhiteSpace(info.FileLink) && !string.IsNullOrWhiteSpace(info.FilePath) && !string.IsNullOrWhiteSpace(info.Name)
                            && IsInsideFolder(info.FilePath, info.FilePath + @"\" + info.Name))
                            serverPathTolocalPath.Add(new KeyValuePair<string, string>(info.FileLink + @"\" + info.Name, info.FilePath + @"\" + info.Name));
                    }
                }

                DealDownload(serverPathTolocalPath);
            }
            else DealDlControlAndDlList(3, null);
        }

        /// <summary>
        /// 判断文件路径是否位于指定目录之内
        /// </summary>
        private static bool IsInsideFolder(string folder, string filePath)
        {
            // Both paths are normalized with GetFullPath, and exactly one backslash is appended to
            // the folder. This stops "C:\a\b" from accepting "C:\a\bc\f.txt". The comparison
            // ignores case. Any path that GetFullPath rejects yields false.
            try
            {
                string baseFull = System.IO.Path.GetFullPath(folder).TrimEnd('\\', '/') + @"\";
                string full = System.IO.Path.GetFullPath(filePath);
                return full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 重新下载服务器文件
        /// </summary>
        /// <param name="param"></param>
        private void ReDownloadFile(object param)
        {
            // Only an entry that already has a local copy is re-downloaded. Its finished download
            // entry is removed first, and the existing local file is replaced when the new
            // transfer completes.
            if (param is FileTempate)
            {
                var info = param as FileTempate;
                if (info.Status == 1)
                {
                    DeleteDownloadItem(info.FileLink, info.FilePath + @"\" + info.Name);
                    DownloadFile(info);
                }
            }
        }

        /// <summary>
        /// 打开本地文件
        /// </summary>
        /// <param name="param"></param>
        private void OpenFile(object param)
        {
            // The download panel is hidden before the file is opened. A missing file is handled by
            // kind: a local-only entry is removed from the list, while a server entry drops back
            // to status 0 and the menu is rebuilt so that Download becomes available.
            DealDlControlAndDlList(2, null);

            if (param is FileTempate)
            {
                var info = param as FileTempate;
                if (!string.IsNullOrWhiteSpace(info.FilePath) && !string.IsNullOrWhiteSpace(info.Name))
                {
                    var filePath = info.FilePath + @"\" + info.Name;
                    FileInfo fi = new FileInfo(filePath);
                    if (fi.Exists)
                        Process.Start(filePath);
                    else
                    {
                        FrmMessageRemind.Show("此文件不存在，可能已被删除或移动到其他位置！");
                        if (info.IsLocalFile) DealDlControlAndDlList(0, info);
                        else
                        {
                            info.Status = 0;
                            MenuCommandList = GetCommands(0, info.IsLocalFile);
                        }
                    }
                }
                else DealDlControlAndDlList(0, info);
            }
        }

        /// <summary>
        /// 打开文件所在文件夹
        /// </summary>
        /// <param name="param"></param>
        private void OpenRootDirectory(object param)
        {
            // Explorer is always opened on something. With an existing folder and file, the file
            // is selected. With the file missing, the folder is opened after the same status
            // handling as OpenFile. With the folder missing, the folder is created and then
            // opened.
            DealDlControlAndDlList(2, null);

            if (param is FileTempate)
            {
                var info = param as FileTempate;
                if (!string.IsNullOrWhiteSpace(info.FilePath) && !string.IsNullOrWhiteSpace(info.Name))
                {
                    if (Directory.Exists(info.FilePath))
                    {
                        if (File.Exists(info.FilePath + @"\" + info.Name))
                            Process.Start("Explorer.exe", @"/select," + info.FilePath + @"\" + info.Name);
                        else
                        {
                            if (info.IsLocalFile) DealDlControlAndDlList(0, info);
                            else
                            {
                                info.Status = 0;
                                MenuCommandList = GetCommands(0, info.IsLocalFile);
                            }

                            Process.Start(info.FilePath);
                        }
                    }
                    else
                    {
                        if (info.IsLocalFile) DealDlControlAndDlList(0, info);
                        else
                        {
                            info.Status = 0;
                            MenuCommandList = GetCommands(0, info.IsLocalFile);
                        }

                        Directory.CreateDirectory(info.FilePath);
                        Process.Start(info.FilePath);
                    }
                }
                else DealDlControlAndDlList(0, info);
            }
        }

        /// <summary>
        /// 删除本地文件
        /// </summary>
        /// <param name="param"></param>
        private void DeleteFile(object param)
        {
            // Deletes only the local copy. A server entry stays listed with status 0, while a
            // local-only entry is removed and the panel is hidden. Afterwards, any finished
            // download entry for the same URL is removed, so a later download creates a new one.
            if (param is FileTempate)
            {
                var info = param as FileTempate;
                if (!string.IsNullOrWhiteSpace(info.FilePath) && !string.IsNullOrWhiteSpace(info.Name))
                {
                    var filePath = info.FilePath + @"\" + info.Name;
                    FileInfo fileInfo = new FileInfo(filePath);


                    if (fileInfo.Exists)
                    {
                        fileInfo.Delete();
                        if (info.IsLocalFile) DealDlControlAndDlList(2, info);
                        else
                        {
                            info.Status = 0;
                            MenuCommandList = GetCommands(0, info.IsLocalFile);
                        }
                    }
                    else DealDlControlAndDlList(2, info);
                }
                else DealDlControlAndDlList(2, info);

                DeleteDownloadItem(info.FileLink, info.FilePath + @"\" + info.Name);
            }
            else DealDlControlAndDlList(2, null);
        }

        /// <summary>
        /// 导入
        /// </summary>
        private void Input()
        {
            // Copies the chosen file into <base>\<PatientKey>\ReportFile; this fixed subfolder
            // does not depend on Path. An existing file is overwritten only when the user
            // confirms. A list entry with status 1 and the local-file flag is inserted at the top
            // unless an entry of that name is already listed.
            OpenFileDialog ofd = new OpenFileDialog()
            {
                Filter = "所有文件 (*.*)|*.*",
                RestoreDirectory = true
            };

            if (ofd.ShowDialog() == true)
            {
                string curPath = LocalPath + string.Format(@"\{0}\ReportFile", PatientKey.ToString());
                if (!Directory.Exists(curPath))
                {
                    Directory.CreateDirectory(curPath);

                }
                string oldPath = ofd.FileName;
                string newPath = curPath + @"\" + ofd.SafeFileName;
                if (File.Exists(newPath))
                {
                    if (MessageBox.Show(string.Format("文件{0}已存在，是否覆盖该文件？", ofd.SafeFileName), "系统友情提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                        System.IO.File.Copy(oldPath, newPath, true);
                }
                else System.IO.File.Copy(oldPath, newPath, true);

                if (!CurrentFileList.Any(t => t.Name == ofd.SafeFileName))
                {
                    FileInfo info = new FileInfo(newPath);

                    FileTempate file = GetFileInfo(info, 1, true, info.DirectoryName);

                    CurrentFileList.Insert(0, file);
                }
            }
        }

        /// <summary>
        /// 添加文件夹内容拖入命令执行方法
        /// </summary>
        /// <param name="parameter"></param>
        private void ListBoxDrop(EventInformation<RoutedEventArgs> eventInfo)
        {
            // Only file drops are handled. The target is <base>\<PatientKey>\<Path>; for
            // PatientKey 12 and Path "ReportFile" that is <base>\12\ReportFile. DealDrop decides
            // whether to accept the drop and shows the progress window before the background copy
            // starts.
            if (eventInfo.EventArgs is DragEventArgs)
            {
                DragEventArgs e = eventInfo.EventArgs as DragEventArgs;

                if (!e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    return;
                }

                string curPath = string.Format(@"{0}\{1}\", LocalPath, PatientKey.ToString());

                string[] pathArray = (string[])e.Data.GetData(DataFormats.FileDrop);

                string path = curPath + Path;

                //处理拖动操作
                if (DealDrop(e, pathArray, path))
                    //开启任务拷贝文件
                    AsyncTaskCopyFiles(pathArray, path);
            }
        }

        /// <summary>
        /// 初始化命令
        /// </summary>
        private void Init()
        {
            // Each command forwards its parameter to one handler. The drop command is typed so
            // that it receives the routed event information instead of a plain object.
            DetermineFileHandleCommand = new ViewModelCommand((object parameter) => { DetermineFileHandle(parameter); });
            DownloadFileCommand = new ViewModelCommand((object parameter) => { DownloadFile(parameter); });
            ReDownloadFileCommand = new ViewModelCommand((object parameter) => { ReDownloadFile(parameter); });
            OpenFileCommand = new ViewModelCommand((object parameter) => { OpenFile(parameter); });
            OpenRootDirectoryCommand = new ViewModelCommand((object parameter) => { OpenRootDirectory(parameter); });
            DeleteFileCommand = new ViewModelCommand((object parameter) => { DeleteFile(parameter); });
            GetMenuCommandsCommand = new ViewModelCommand((object parameter) => { GetMenuCommands(parameter); });
            UpLoadFileCommand = new ViewModelCommand((object parameter) => { UpLoadFile(parameter); });
            DeleteServerFileCommand = new ViewModelCommand((object parameter) => { DeleteServerFile(parameter); });
            RefreshFileListCommand = new ViewModelCommand((object parameter) => { GetFileSystemList(parameter); });
            InputCommand = new ViewModelCommand((object parameter) => { Input(); });
            ListBoxDropCommand = new RelayCommand<EventInformation<RoutedEventArgs>>((EventInformation<RoutedEventArgs> eventInfo) => { ListBoxDrop(eventInfo); });
        }

        #endregion

        #region 服务器文件处理方法

        /// <summary>
        /// 删除服务器文件
        /// </summary>
        /// <param name="parameter"></param>
        private void DeleteServerFile(object parameter)
        {
            // Checks that the file exists in the patient's FTP folder
            // bin/PatientFile/<PatientKey>/ReportFile/ before deleting it there; any local copy is
            // left in place.
            if (parameter is FileTempate)
            {
                var info = parameter as FileTempate;
                if (!string.IsNullOrWhiteSpace(info.Name))
                {
                    FTPHelper ftp = new FTPHelper(new Uri(Global.FtpAddress), Global.FtpUser, Global.FtpPWD);
                    string FtpPath = string.Format("bin/PatientFile/{0}/ReportFile/", PatientKey.ToString());
                    if (ftp.FtpFileExist(FtpPath, info.Name))
                    {
                        ftp.DeleteFile(FtpPath, info.Name);
                        FrmMessageRemind.Show("删除成功！");
                        GetFileSystemList(null);
                    }
                    else FrmMessageRemind.Show("服务器不存在该文件，无法删除！");
                }
            }
        }

        /// <summary>
        /// 上传文件
        /// </summary>
        /// <param name="parameter"></param>
        private void UpLoadFile(object parameter)
        {
            // Opens a topmost modal upload window with the full local path, the file name and the
            // patient key; entries without a folder or name are ignored.
            if (parameter is FileTempate)
            {
                var info = parameter as FileTempate;
                if (!string.IsNullOrWhiteSpace(info.FilePath) && !string.IsNullOrWhiteSpace(info.Name))
                {
                    FrmUpLoad frm = new FrmUpLoad(info.FilePath + @"\" + info.Name, info.Name, PatientKey) { Topmost = true };
                    frm.ShowDialog();
                }
            }
        }

        /// <summary>
        /// 获取加载到UI界面的文件列表
        /// </summary>
        /// <param name="param"></param>
        private void GetFileSystemList(object param)
        {
            // PatientKey and Path are read here on the UI thread, because dependency properties
            // cannot be read from the worker task. The task merges the server listing with the
            // local folder <base>\<Path>. A server file with a local file of the same name gets
            // status 1 with local details; otherwise it gets status 0 with server details.
            // Local-only files get status 1 and the local flag. For example, server {a,b} and
            // local {b,c} give a(0), b(1, server), c(1, local), newest first.
            Task task=null;

            int patientKey = PatientKey;
            string path = Path;

            var Action = new System.Action(() =>
            {// 获取文件列表
                try
                {
                    #region 服务器
                    // The parameter's text is passed to the server query; a non-zero ErrorCode or
                    // an unexpected return type leaves only local files in the merged list.
                    var temp = Service.CommonServices.GetServerFileSystemList(patientKey, param.ToString());
                    #endregion

                    #region 本地
                    ObservableCollection<FileTempate> Collection = new ObservableCollection<FileTempate>();
                    string localCurPath = string.Format(@"{0}\{1}", LocalPath, path);
                    var localCurlist = GetLocalFileSystemList(localCurPath);
                    if (temp.ErrorCode == 0 && temp.Returns is List<FileSystemTempate>)
                    {
                        var serverlist = temp.Returns as List<FileSystemTempate>;
                        foreach (var item in serverlist)
                        {
                            if (!localCurlist.Any(t => t.Name == item.Name))
                            {
                                Collection.Add(GetFileInfo(item, 0, false, localCurPath, item.FilePath));
                            }
                            else
                            {
                                var local = localCurlist.Find(t => t.Name == item.Name);
                                Collection.Add(GetFileInfo(local, 1, false, local.FilePath, item.FilePath));
                            }
                        }
                    }
                    foreach (var item in localCurlist)
                    {
                        if (!Collection.Any(t => t.Name == item.Name))
                            Collection.Add(GetFileInfo(item, 1, true, item.FilePath));
                    }
                    #endregion

                    if (Collection.Count > 0)
                        Collection = Collection.OrderByDescending(t => t.CreationTime).ToObservableCollection();

                    // CurrentFileList is refilled on the UI thread, not from the worker thread.
                    DispatcherHelper.CheckBeginInvokeOnUI(new System.Action<ObservableCollection<FileTempate>>((TempList1) =>
                    {
                        CurrentFileList.Clear();
                        foreach (var f in TempList1) CurrentFileList.Add(f);

                    }), Collection);

                }
                catch (Exception exception)
                {
                    FrmShowError.Show(exception);
                }
                finally
                {
                    // The busy flag is cleared on the UI thread even when loading throws.
                    DispatcherHelper.CheckBeginInvokeOnUI(new System.Action(() =>
                    {
                        BusyIndicator = new KeyValuePair<string, bool>(string.Empty, false);
                    }));
                }
            });

           
            // A load starts only when the parameter is a string; any other value, including null,
            // starts no task.
            if (param is string)
            {
                BusyIndicator = new KeyValuePair<string, bool>("正在加载公共文件中...", false);
                task = Task.Factory.StartNew(Action);
            }
        }
        #endregion


        /// <summary>
        /// 当前病人报告是否下载
        /// </summary>
        /// <param name="downloadItems"></param>
        /// <param name="patID"></param>
        /// <param name="folderName"></param>
        /// <param name="patName"></param>
        /// <param name="action"></param>
        public static void CheckAndDownCurDocPatReports(ObservableCollection<DownloadItem> downloadItems, int patID, string folderName, string patName, Action<List<KeyValuePair<string, string>>> action)
        {
            // Records that are still present mark transfers that did not finish, because
            // completion and cancel both clear them. When records exist for this folder, doctor
            // and patient, and none of their server paths is currently downloading, the user is
            // asked whether to resume. On yes, the stored pairs are passed to action.
            var xml = GetXml(AppDomain.CurrentDomain.BaseDirectory + @"\ConfigFiles\PatientDownloadRecords.xml");
            if (xml != null)
            {
                var elements = from e in xml.Element(@"DownloadRecords").Elements(folderName).Elements("Doctor" + UserProfiles.UserCode).Elements("Patient" + patID.ToString())
                               select e;

                if (elements.Count() > 0)
                {
                    //判断是否有正在下载的记录文件
                    bool canReady = true;

                    foreach (var item in elements)
                    {
                        if (downloadItems.Any(t => t.IsDownloading && t.URL == item.Attribute("ServerPath").Value))
                        {
                            canReady = false;
                            break;
                        }
                    }

                    if (canReady)
                    {
                        if (FrmMessageBox.ShowDialog(string.Format("是否进行上次【{0}】病人的报告下载任务？", patName), "系统提示") == true)
                        {
                            List<KeyValuePair<string, string>> serverPathTolocalPath = new List<KeyValuePair<string, string>>();
                            foreach (var item in elements)
                            {
                                serverPathTolocalPath.Add(new KeyValuePair<string, string>(item.Attribute("ServerPath").Value, item.Attribute("LocalPath").Value));
                            }

                            action(serverPathTolocalPath);
                        }
                    }
                }
            }
        }

        #region 拷贝方法
        /// <summary>
        /// 处理下载任务
        /// </summary>
        /// <param name="serverPathTolocalPath"></param>
        private void DealDownload(List<KeyValuePair<string, string>> serverPathTolocalPath)
        {
            // The busy message covers only the scheduling, because DownloadServer returns as soon
            // as its task is started. The panel is then shown (code 1). An empty list toggles the
            // panel instead.
            if (serverPathTolocalPath != null && serverPathTolocalPath.Count > 0)
            {
                BusyIndicator = new KeyValuePair<string, bool>("正在处理下载信息，请稍后...", true);

                try
                {
                    DownloadServer(DownloadItems, PatientKey, serverPathTolocalPath, AsyncTaskDownloadFileToStream);
                }
                finally
                {
                    BusyIndicator = new KeyValuePair<string, bool>(string.Empty, false);

                    DealDlControlAndDlList(1, null);
                }
            }
            else DealDlControlAndDlList(3, null);
        }

        /// <summary>
        /// 下载文件并设置UI
        /// </summary>
        /// <param name="downloadItems">下载项集合</param>
        /// <param name="patID">病人号</param>
        /// <param name="serverPathTolocalPath"></param>
        /// <param name="DownloadTask">下载方法</param>
        public void DownloadServer(ObservableCollection<DownloadItem> downloadItems, int patID, List<KeyValuePair<string, string>> serverPathTolocalPath, Action<string, string,
            Func<bool>, Func<bool>, Action<int, long, long>, Action<bool, string>> DownloadTask)
        {
            // Initialized on the calling thread before the task starts, so that the later
            // CheckBeginInvokeOnUI calls made from the worker have the helper set up.
            DispatcherHelper.Initialize();

            var task = Task.Factory.StartNew(() =>
            {
                try
                {
                    foreach (var item in serverPathTolocalPath)
                    {
                        // The record is written before the transfer starts, so an interrupted
                        // download can later be offered again by CheckAndDownCurDocPatReports.
                        if (WriteRecordsIntoXml(patID, item.Key, item.Value))
                        {
                            DownloadItem downloadItem = null;

                            // The closure captures the downloadItem variable rather than its
                            // value; it runs later, after the assignment below, and so sees the
                            // created item. It removes the item and its cache entry and then
                            // clears the record.
                            Action CompleteAction = () =>
                            {
                                var d = downloadItems.SingleOrDefault(t => t == downloadItem);
                                if (d != null)
                                {
                                    Global.CacheDownloadItemsList.Remove(Global.CacheDownloadItemsList.SingleOrDefault(t => t.FileType == Path && t.PatID == patID && t.ItemInfo == downloadItem));

                                    downloadItems.Remove(d);
                                }

                                ClearRecordsForXml(patID, item.Key, item.Value);
                            };

                            downloadItem = new DownloadItem(item.Key, item.Value, DownloadTask, CompleteAction);

                            // Changes to the bound collection and to the cache list, and the start
                            // of the item, are posted to the UI thread.
                            DispatcherHelper.CheckBeginInvokeOnUI(new Action<DownloadItem, KeyValuePair<string, string>>((DownLoadItem, Item) =>
                            {
                                //判断是否已存在下载任务
                                if (!downloadItems.Any(t => t == DownLoadItem))
                                {
                                    Global.CacheDownloadItemsList.Add(new CacheDownloadItems
                                    {
                                        FileType = Path,
                                        PatID = patID,
                                        ItemInfo = DownLoadItem
                                    });

                                    downloadItems.Add(DownLoadItem);
                                    DownLoadItem.Start();
                                }
                                else
                                {//启动项
                                    var dlItem = downloadItems.SingleOrDefault(t => t == DownLoadItem);
                                    if (!dlItem.IsDownloading)
                                        dlItem.GoOnStart();
                                }
                            }), downloadItem, item);
                        }
                    }
                }
                catch (Exception ex)
                {
                    FrmShowError.Show(ex);
                }
            });
        }

        /// <summary>
        ///下载文件并写入指定目录
        /// </summary>
        /// <param name="path"></param>
        /// <param name="uri"></param>
        /// <returns></returns>
        private void AsyncTaskDownloadFileToStream(string Url, string Path, Func<bool> CancelAction, Func<bool> PauseAction, Action<int, long, long> DownloadProgressAction, Action<bool, string> CompleteAction)
        {
            // Runs a resumable chunked download from Url into the local file named by Path; this
            // parameter shadows the Path property. Data goes to Path + ".td" and is moved into
            // place only when the server reports completion. On cancel, the temporary file, the
            // list entry and the record are removed. When no completion callback is given, a
            // cancel just ends the loop and keeps the temporary file.
            DispatcherHelper.Initialize();

            // PatientKey is read before the task starts, because dependency properties cannot be
            // read from the worker thread.
            int patientKey = PatientKey;

            var task = Task.Factory.StartNew(() =>
            {
                long bytesSize = 0;//已下载字节数
                int lastprogressBarValue = 0;
                long totalBytesToReceive = 0;//文件总大小
                long TotalBytesReceived = 0;//总已下载字节数
                bool isCancel = false;//是否被取消标志
                Stream sw = null;

                string tempPath = string.Format("{0}.td", Path);

                try
                {
                    StringBuilder sb = new StringBuilder();
                    // Creates each parent folder in turn. "D:\a\b\f.pdf" yields "D:", "D:\a" and
                    // "D:\a\b"; the last segment, the file name, is skipped.
                    string[] pathIFormations = Path.Split('\\');
                    for (int i = 0; i < pathIFormations.Length - 1; i++)
                    {
                        if (i == 0)
                        {
                            sb.Append(pathIFormations[i]);
                        }
                        else
                        {
                            sb.Append(string.Format(@"\{0}", pathIFormations[i]));
                        }
                        if (!Directory.Exists(sb.ToString()))
                        {
                            Directory.CreateDirectory(sb.ToString());
                        }
                    }

                    byte[] contents = null;

                    // File.Create truncates, so any partial data is read first and written back.
                    // bytesSize then equals its length and the server request resumes from that
                    // offset.
                    if (File.Exists(tempPath))
                    {
                        contents = File.ReadAllBytes(tempPath);
                    }

                    sw = File.Create(tempPath);
                    if (contents != null)
                    {
                        sw.Write(contents, 0, contents.Length);
                        sw.Flush();

                        bytesSize = contents.Length;
                    }

                    #region
                    ICommonServices commonServices = Service.CommonServices.Instance;

                    while (true)
                    {
                        //检查是否取消
                        if (CancelAction != null)
                            isCancel = CancelAction();
                        if (isCancel)
                        {
                            if (CompleteAction != null)
                            {
                                CompleteAction(isCancel, tempPath);

                                if (sw != null)
                                    sw.Close();
                                if (File.Exists(tempPath))
                                    File.Delete(tempPath);

                                DispatcherHelper.CheckBeginInvokeOnUI(new Action(() =>
                                {
                                    // The folder part of the URL is recovered so that
                                    // DeleteDownloadItem rebuilds the same folder\name URL.
                                    DeleteDownloadItem(new FileInfo(Url).DirectoryName, Path);
                                }));

                                ClearRecordsForXml(patientKey, Url, Path);
                            }
                            break;
                        }

                        //是否暂停
                        if (PauseAction != null)
                        {
                            if (PauseAction())
                            {
                                continue;
                            }
                        }

                        // Requests up to 10240 bytes starting at the current offset; a null reply
                        // is retried on the next loop pass.
                        var chunk = commonServices.DownFileToStream(Url, bytesSize, 10240);
                        if (chunk == null) continue;

                        if (chunk != null && chunk.IsComplete)
                        {//下载结束
                            if (sw != null)
                                sw.Close();
                            // An existing target is deleted first, because File.Move does not
                            // overwrite an existing file.
                            if (File.Exists(Path))
                                File.Delete(Path);
                            File.Move(tempPath, Path);

                            if (CompleteAction != null)
                                CompleteAction(isCancel, Path);

                            ClearRecordsForXml(patientKey, Url, Path);
                            break;
                        }

                        sw.Write(chunk.ReadBuffer, 0, chunk.ReadNumber);
                        sw.Flush();

                        // The next offset comes from the server's received count, not from a local
                        // sum of ReadNumber.
                        bytesSize = chunk.BytesReceived;

                        Thread.Sleep(30);

                        // Progress is recalculated only while the total is known and not exceeded.
                        // For example, 51200 of 204800 bytes gives 25. Otherwise the previous
                        // values are posted again.
                        if (chunk.TotalBytesToReceive > 0 && bytesSize <= chunk.TotalBytesToReceive)
                        {
                            lastprogressBarValue = Convert.ToInt32(bytesSize * 100 / chunk.TotalBytesToReceive);
                            totalBytesToReceive = chunk.TotalBytesToReceive;
                            TotalBytesReceived = chunk.BytesReceived;
                        }

                        if (DownloadProgressAction != null)
                        {
                            DispatcherHelper.CheckBeginInvokeOnUI(new Action<int, long, long>((p, t, b) =>
                            {
                                DownloadProgressAction(p, t, b);
                            }), lastprogressBarValue, totalBytesToReceive, TotalBytesReceived);
                        }
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    FrmShowError.Show(ex, "下载文件出错！", "系统友情提示");
                }
                finally
                {
                    if (sw != null)
                        sw.Close();
                }
            });
        }

        /// <summary>
        /// 对目录或文件进行复制(外部调用)
        /// </summary>
        /// <param name="sourcePath"></param>
        /// <param name="destPath"></param>
        /// <param name="action"></param>
        public static void CopyFile(string sourcePath, string destPath, Action<long, string, long> action = null, Func<string, bool> canCoverAction = null, Func<bool> canCancelAction = null)
        {
            // Copies one file in 100 KB chunks, checking for cancel before it starts and between
            // chunks. A cancel stops the copy and leaves a partial destination file. An existing
            // destination that canCoverAction declines is skipped, and (0, name, length) is
            // reported so that the caller can take its size out of the total. A file whose
            // attributes are exactly Hidden plus Temporary is skipped without any report.
            if (canCancelAction != null && canCancelAction())
            {//取消
                return;
            }

            FileInfo fileInfo = null;
            try
            {
                fileInfo = new FileInfo(sourcePath);

                if (fileInfo.Attributes.ToString().Equals("Hidden, Temporary"))
                {
                    return;
                }

                if (canCoverAction != null && File.Exists(destPath))
                {
                    //不拷贝
                    if (!canCoverAction(destPath))
                    {
                        action(0, fileInfo.Name, fileInfo.Length);

                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failure to read the source's attributes or length stops this file only; the
                // caller continues with the next one.
                FrmShowError.Show(ex, "文件读取失败！", "系统提示！");
                return;
            }

            Stream Reader = null, Writer = null;
            try
            {
                Reader = fileInfo.OpenRead();
                // File.Create truncates any existing destination, so an overwrite starts from an
                // empty file.
                Writer = File.Create(destPath);

                int iBufferSize = 100 * 1024;//100k
                byte[] buffer = new byte[iBufferSize];
                int bytesRead;
                while (true)
                {
                    //检查取消
                    if (canCancelAction != null && canCancelAction())
                    {
                        break;
                    }

                    bytesRead = Reader.Read(buffer, 0, buffer.Length);
                    if (bytesRead == 0)
                    {
                        break;
                    }

                    Writer.Write(buffer, 0, bytesRead);
                    Writer.Flush();

                    if (action != null)
                    {
                        // Progress is reported as the number of bytes actually read in this chunk.
                        action(bytesRead, fileInfo.Name, 0);
                        Thread.Sleep(1);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure mid-copy is shown but not rethrown, so the remaining files still copy,
                // and the streams are closed in finally.
                FrmShowError.Show(ex, string.Format("复制文件过程中出现干扰，导致复制 {0} 文件失败！", fileInfo.Name), "系统友情提示！");

            }
            finally
            {
                if (Reader != null) Reader.Close();
                if (Writer != null) Writer.Close();
            }
        }

        /// <summary>
        /// 对目录或者文件进行拷贝(外部调用)
        /// </summary>
        /// <param name="sourceDirectory"></param>
        /// <param name="destDirectory"></param>
        /// <param name="action"></param>
        public static void CopyDirectory(string sourceDirectory, string destDirectory, Action<long, string, long> action = null, Func<string, bool> canCoverAction = null, Func<bool> canCancelAction = null)
        {
            // Copies the files of a folder first and then recurses into its subfolders, creating
            // each destination folder as it goes. Cancellation is checked at every folder level
            // and also inside CopyFile.
            if (canCancelAction != null && canCancelAction())
            {//取消
                return;
            }

            if (!Directory.Exists(destDirectory))
            {
                Directory.CreateDirectory(destDirectory);
            }
            DirectoryInfo dirInfo = new DirectoryInfo(sourceDirectory);
            FileInfo[] fileInfos = dirInfo.GetFiles();
            foreach (FileInfo fileInfo in fileInfos)
            {
                CopyFile(fileInfo.FullName, string.Format(@"{0}\{1}", destDirectory, fileInfo.Name), action, canCoverAction, canCancelAction);
            }
            DirectoryInfo[] dirInfos = dirInfo.GetDirectories();
            foreach (DirectoryInfo item in dirInfos)
            {
                CopyDirectory(item.FullName, string.Format(@"{0}\{1}", destDirectory, item.Name), action, canCoverAction, canCancelAction);
            }
        }

        /// <summary>
        /// 新启任务进行后台拷贝文件
        /// </summary>
        /// <param name="pathArray"></param>
        /// <param name="destDirectory"></param>
        public void AsyncTaskCopyFiles(string[] pathArray, string destDirectory)
        {
            // Starts a cancellable background copy of dropped paths into destDirectory. Totals are
            // computed on the calling thread before the task starts. Progress callbacks are
            // marshalled to the UI thread, so the counters are changed only there. When the copy
            // ends, the progress window is closed and the busy flag is cleared.
            DispatcherHelper.Initialize();

            CancellationTokenSource cancelTokenSource = new CancellationTokenSource();

            // Each call replaces the shared cancel action, so only the latest copy is reachable
            // from the cancel event.
            _copyFileCancelAction = () =>
            {
                cancelTokenSource.Cancel();
            };

            //处理任务显示信息
            long totalBytes = 0;
            int count = 0;
            foreach (var path in pathArray)
            {
                // count includes folders as well as files; see ComputingFolderOrFileSize.
                totalBytes += ComputingFolderOrFileSize(path, ref count);
            }
            long copyBytes = 0;
            long recordBytes = 0;
            double speed = 0;
            System.Diagnostics.Stopwatch watch = new System.Diagnostics.Stopwatch();
            int interval = 200;

            watch.Start();
            var action = new Action<long, string, long>((bytes, fileName, subtractBytes) =>
            {
                DispatcherHelper.CheckBeginInvokeOnUI(new Action(() =>
                {
                    copyBytes += bytes;
                    totalBytes -= subtractBytes;

                    // Publishes at most once per 200 ms. Speed is bytes per second in integer
                    // arithmetic: 2,048,000 bytes over 250 ms gives 1000 * 2,048,000 / 250 =
                    // 8,192,000. The published array is ordered total, copied, speed, file name,
                    // count.
                    if (interval > 0 && Convert.ToInt32(watch.ElapsedMilliseconds) >= interval)
                    {
                        long lastTicks = watch.ElapsedMilliseconds;
                        speed = lastTicks == 0 ? 0 : 1000 * (copyBytes - recordBytes) / lastTicks;
                        recordBytes = copyBytes;
                        watch.Restart();

                        EventAggregator.Default.Publish(new object[] { totalBytes, copyBytes, speed, fileName, count }, "CopyProcessDisplayWindow-CopyDynamic");
                    }
                }));
            });

            //是否覆盖标志
            bool isCover = false;

            // The first existing file triggers a prompt. Yes sets isCover, so every later existing
            // file is overwritten without asking. No skips only that file, and the next existing
            // file prompts again.
            var canCoverAction = new Func<string, bool>((filePath) =>
            {
                if (!isCover && File.Exists(filePath))
                {
                    if (MessageBox.Show("发现已存在的文件，是否覆盖所有已经存在的文件？", "系统友情提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        isCover = true;

                        return isCover;
                    }
                }

                return isCover;
            });

            var canCancelAction = new Func<bool>(() => cancelTokenSource.Token.IsCancellationRequested);

            //弹出等待提示
            BusyIndicator = new KeyValuePair<string, bool>("正在复制文件...请稍后", true);

            // The token only stops the task from starting if cancel comes first; once running,
            // cancellation is cooperative through canCancelAction, and the task then completes
            // normally.
            var task = Task.Factory.StartNew(() =>
            {
                if (!Directory.Exists(destDirectory)) Directory.CreateDirectory(destDirectory);

                foreach (string path in pathArray)
                {
                    if (File.Exists(path))
                    {
                        //文件
                        CopyFile(path, string.Format(@"{0}\{1}", destDirectory, new FileInfo(path).Name), action, canCoverAction, canCancelAction);
                    }
                    else if (Directory.Exists(path))
                    {
                        //文件夹
                        CopyDirectory(path, string.Format(@"{0}\{1}", destDirectory, new DirectoryInfo(path).Name), action, canCoverAction, canCancelAction);
                    }
                }
            }, cancelTokenSource.Token).ContinueWith((previousTask) =>
             {
                 // The continuation runs whether the task ran, faulted or never started. It closes
                 // the first progress window found by type name and clears the busy flag on the UI
                 // thread.
                 Thread.Sleep(1);
                 DispatcherHelper.CheckBeginInvokeOnUI(new Action(() =>
                 {
                     //关闭进度显示窗口
                     foreach (Window w in Application.Current.Windows)
                     {
                         if (w.GetType().FullName == @"AlneDor.Client.Base.BaseForm.CopyProcessDisplayWindow")
                         {
                             w.Close();

                             break;
                         }
                     }

                     //除去等待提示
                     BusyIndicator = new KeyValuePair<string, bool>(string.Empty, false);
                 }));

                 if (previousTask.IsFaulted)
                 {
                     //操作任务有错误
                     System.Windows.MessageBox.Show(previousTask.Exception.Message);
                 }
             }, TaskContinuationOptions.None);
        }

        /// <summary>
        /// 处理拖放操作
        /// </summary>
        /// <param name="pathArray"></param>
        public static bool DealDrop(DragEventArgs e, string[] pathArray, string path)
        {
            // Accepts the drop only when these all hold: there is at least one path, the first
            // path does not already start with the target folder (a case-sensitive prefix test),
            // and the source allows copying. On acceptance it activates an open progress window or
            // creates one by type name and returns true. Otherwise the drop effect becomes None
            // and false is returned.
            bool b = false;

            if (pathArray.Length > 0 && !pathArray[0].StartsWith(path) && (e.AllowedEffects & DragDropEffects.Copy) == DragDropEffects.Copy)
            {
                e.Effects = DragDropEffects.Copy;

                //是否存在复制文件进程窗体
                foreach (Window w in Application.Current.Windows)
                {
                    if (w.GetType().FullName == @"AlneDor.Client.Base.BaseForm.CopyProcessDisplayWindow")
                    {
                        w.Activate();

                        b = true;

                        break;
                    }
                }
                //如果不存在就创建进度显示的窗口
                if (!b)
                {
                    var objectHandle = AppDomain.CurrentDomain.CreateInstance("AlneDor.Client.Base", @"AlneDor.Client.Base.BaseForm.CopyProcessDisplayWindow");
                    Window wd = objectHandle.Unwrap() as Window;
                    wd.Show();

                    b = true;
                }
            }
            else e.Effects = DragDropEffects.None;

            return b;
        }

        #endregion

        #region 下载文件模型
        /// <summary>
        /// 下载文件模型
        /// </summary>
        [Serializable]
        public class FileTempate : ObservableObject
        {
            /// <summary>
            /// Name, FileSize and Status raise change notification through SetProperty, so status
            /// changes made by OpenFile, DeleteFile and others update the bound row. The other
            /// properties are plain.
            /// </summary>
            private string _name = "";
            public string Name
            {
                get { return _name; }
                set
                {
                    this.SetProperty(ref _name, value);
                }
            }

            /// <summary>
            /// 创建时间
            /// </summary>
            public DateTime CreationTime { get; set; }

            /// <summary>
            /// 最后修改时间
            /// </summary>
            public DateTime LastWriteTime { get; set; }

            private string _fileSize = "0KB";
            /// <summary>
            /// 文件大小
            /// </summary>
            public string FileSize
            {
                get { return _fileSize; }
                set
                {
                    this.SetProperty(ref _fileSize, value);
                }
            }

            /// <summary>
            /// The menu logic reads only 0 (no local copy) and 1 (local copy present).
            /// </summary>
            private int _status = 0;
            /// <summary>
            /// 文件状态 0 表示未下载，1 已下载，准备打开操作
            /// </summary>
            public int Status
            {
                get { return _status; }
                set
                {
                    this.SetProperty(ref _status, value);
                }
            }

            /// <summary>
            /// 是否为文件夹
            /// </summary>
            public bool IsFolder { get; set; }

            /// <summary>
            /// 是否用户本地文件
            /// </summary>
            public bool IsLocalFile { get; set; }

            /// <summary>
            /// 文件链接
            /// </summary>
            public string FileLink { get; set; }

            /// <summary>
            /// 文件根目录
            /// </summary>
            public string FilePath { get; set; }
        }
        #endregion

        #region 命令模型
        /// <summary>
        /// 命令模型
        /// </summary>
        [Serializable]
        public class CommandInfo
        {
            /// <summary>
            /// 图标
            /// </summary>
            private string _cmdIcon = "";
            /// <summary>
            /// A plain holder without change notification; GetCommands and GetListCommands build
            /// new instances each time instead of editing existing ones.
            /// </summary>
            public string CmdIcon
            {
                get { return _cmdIcon; }
                set { _cmdIcon = value; }
            }

            /// <summary>
            /// 命令名称
            /// </summary>
            private string _cmdName = "";
            public string CmdName
            {
                get { return _cmdName; }
                set { _cmdName = value; }
            }

            /// <summary>
            /// 该命令是否可以执行
            /// </summary>
            private bool _isCmdEditable = false;
            public bool IsCmdEditable
            {
                get { return _isCmdEditable; }
                set { _isCmdEditable = value; }
            }

            private ICommand _command = null;
            public ICommand Command
            {
                get { return _command; }
                set { _command = value; }
            }
        }
        #endregion
    }
}
