/*
 * Shows a modal dialog that lists pending versions and, once the user confirms, downloads their
 * files into an AlneDor.AutoUpdateTemp folder beside the application, then starts
 * CopyFolderFile.exe. ShowDialog builds the window through the private constructor, which wires up
 * a BackgroundWorker, and btnOK_Click starts that worker. bw_DoWork gets the file list from the
 * remote updater service and writes each file through DownLoadFileToClient. It then logs the
 * download and stores the newest version number in the exe's appSettings. The worker and the UI
 * share the _titleCaption field, and bw_ProgressChanged copies it into the caption.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Utilities;
using AlneDor.Config;
using AlneDor.IServices.Login;

namespace AlneDor.Main
{
    /// <summary>
    /// UpdaterProcess 的交互逻辑
    /// </summary>
    public partial class UpdaterProcess : Window
    {
        #region 构造函数、变量、属性

        /// <summary>
        /// 构造函数
        /// </summary>
        public UpdaterProcess()
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        private UpdaterProcess(List<AlneDor.Model.UpVersion> verList, string strHostName, string strIPAddr, int customerId)
        {
            // InitializeComponent must run before the named controls txtDes, tbkCaption and
            // progress are touched below.
            InitializeComponent();
            this._verList = verList;
            this._hostName = strHostName;
            this._hostIp = strIPAddr;
            this._customterId = customerId;
            this.txtDes.Text = GetUpdateMemo(verList);
            this.tbkCaption.Text = "发现新的版本，是否现在更新？";
            this.progress.Value = 0;
            // The handlers are attached here, so a window built with the public parameterless
            // constructor has no worker handlers and no initialized controls.
            this.bw.DoWork += new System.ComponentModel.DoWorkEventHandler(bw_DoWork);
            this.bw.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(bw_ProgressChanged);
            this.bw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
        }

        private List<AlneDor.Model.UpVersion> _verList = null;
        private string _hostName = string.Empty;
        private string _hostIp = string.Empty;
        private int _customterId;
        /// <summary>
        /// Written by the worker thread before each ReportProgress call and read on the UI thread
        /// in bw_ProgressChanged; the caption text travels here rather than in the event's
        /// UserState.
        /// </summary>
        private string _titleCaption = null;

        /// <summary>
        /// Progress reporting must be enabled, or the ReportProgress calls in bw_DoWork would
        /// throw.
        /// </summary>
        private System.ComponentModel.BackgroundWorker bw = new System.ComponentModel.BackgroundWorker()
        {
            WorkerReportsProgress = true,
            WorkerSupportsCancellation = true
        };

        /// <summary>
        /// Created when the window is constructed, so every download and the client log entry go
        /// through this one service instance.
        /// </summary>
        private IAutoUpdaterServices _server = ServiceTaker.GetRemoteService<IAutoUpdaterServices>("");

        public static readonly DependencyProperty TitleCaptionProperty =
            DependencyProperty.Register("TitleCaption", typeof(string), typeof(UpdaterProcess));

        public string TitleCaption
        {
            get { return (string)GetValue(TitleCaptionProperty); }
            set { SetValue(TitleCaptionProperty, value); }
        }

        public double ProgressValue
        {
            get;
            set;
        }

        public bool IsCancel
        {
            get;
            set;
        }

        #endregion

        #region 事件处理

        private void bw_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Only a run that finished with no error and no cancellation hands over to the copy
            // tool; a cancelled run with no error falls through both branches and does nothing.
            if (e.Error == null && (!e.Cancelled))
            {
                // 下载完成，这里为了简单处理，写死
                string appDir = System.IO.Path.Combine(Assembly.GetEntryAssembly().Location.Substring(0, Assembly.GetEntryAssembly().Location.LastIndexOf(Path.DirectorySeparatorChar)));
                // The folder is built the same way as in bw_DoWork, so the copy tool reads from
                // the folder the worker filled.
                string appDirUpdate = System.IO.Path.Combine(appDir, "AlneDor.AutoUpdateTemp");
                string AppFileName = System.IO.Path.Combine(appDir, "AlneDor.Main.exe");
                string exeFileName = System.IO.Path.Combine(appDir, "CopyFolderFile.exe");

                ProcessStartInfo psi = new ProcessStartInfo(exeFileName);

                psi.UseShellExecute = true;
                psi.WorkingDirectory = appDir;
                // Passes three quoted paths after the COPY verb, in this order: source temp
                // folder, target application folder, then the main exe path.
                psi.Arguments = string.Format("COPY \"{0}\" \"{1}\" \"{2}\"", appDirUpdate, appDir, AppFileName);

                System.Diagnostics.Process.Start(psi);
            }
            else if (e.Error != null)
            {
                MessageBox.Show("下载失败，错误：" + e.Error.Message);
                // The OK button stays disabled after a failure, so the user can only leave the
                // dialog, not retry it.
                this.btnCancel.IsEnabled = true;
                this.btnClose.IsEnabled = true;
            }
        }

        private void bw_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            // The percentages come from bw_DoWork: 10 at the start, then one step per file, then
            // 100.
            this.progress.Value = e.ProgressPercentage;
            // ReportProgress posts this handler to the UI thread, so the caption shown is whatever
            // the field holds when the handler runs, which may be a later value.
            this.tbkCaption.Text = _titleCaption;
        }

        private void bw_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            System.ComponentModel.BackgroundWorker bgWorker = sender as System.ComponentModel.BackgroundWorker;
            //获取文件客户端路径
            string appDir = System.IO.Path.Combine(System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase);
            string appDirUpdate = System.IO.Path.Combine(appDir, "AlneDor.AutoUpdateTemp");
            if (System.IO.Directory.Exists(appDirUpdate))
            {
                //删除文件夹
                Utilities.Document.DeleteFolder(appDirUpdate);
            }
            // Deleting and recreating the folder leaves only this run's downloads in it for the
            // copy tool to pick up.
            System.IO.Directory.CreateDirectory(appDirUpdate);

            //宏观的判断：先获得最新“客户端下载的版本”列表
            this._titleCaption = "正在下载版本文件，请稍候......";
            bgWorker.ReportProgress(10);
            // The service returns the files for all selected versions in one call, keyed by
            // version ID.
            int[] verIds = _verList.Select(t => t.ID).ToArray();
            List<VersionFile> lst = this._server.GetUpdateVersionFileIds(verIds);
            if (lst.Count > 0)
            {
                // Integer division splits the remaining 90 percent among the files. For example,
                // with 4 files i is 22, and the bar reads 22, 44, 66 and 88 before the final 100.
                int i = (100 - 10) / lst.Count;
                int increase = i;
                foreach (VersionFile item in lst)
                {
                    //更新进度条
                    this._titleCaption = "正在下载文件: " + item.DownLoadLocation.ToString();
                    // Progress is reported before each file is written, so each step marks a file
                    // starting, not finishing.
                    bgWorker.ReportProgress(increase);
                    increase = increase + i;

                    //将文件从数据库下载至客户端
                    DownLoadFileToClient(item, appDir, appDirUpdate);

                }
            }

            //再次判断并结束 CopyFolderFile.exe 进程

            System.Diagnostics.Process[] processes = System.Diagnostics.Process.GetProcessesByName("CopyFolderFile");
            // Ends any running CopyFolderFile process before the completion handler starts a new
            // one.
            foreach (Process process in processes)
            {
                process.Kill();
            }

            //插入下载日志
            AlneDor.Model.CustomClient client = new CustomClient();
            client.CustomId = _customterId;
            // The log and the config both record the highest version number among the selected
            // versions.
            client.LastVersionNum = _verList.Max(m => m.VersionNum);
            client.DownLoadHostName = _hostName;
            client.DownLoadIp = _hostIp;
            // The download time comes from the database server's clock, not from the local
            // machine.
            client.DownLoadTime = AlneDor.Config.Service.DBClientService.GetServerTime();
            this._server.AddCustomClient(client);

            //修改配置文件参数
            this.WriteAppSettingVersionNum(AlneDor.Config.UserProfiles.CustomterGuid, client.LastVersionNum.ToString());

            _titleCaption = "下载版本文件完成，正在启动主程序！";
            bgWorker.ReportProgress(100);
            // The pause keeps the 100 percent caption on screen before bw_RunWorkerCompleted
            // starts the copy tool.
            System.Threading.Thread.Sleep(1000 * 2);
        }

        /// <summary>
        /// 显示确认升级窗口
        /// </summary>
        /// <param name="verList"></param>
        public static bool? ShowDialog(List<AlneDor.Model.UpVersion> verList, string strHostName, string strIPAddr, int customerId)
        {
            // The private constructor is reached only through this method; the result is whatever
            // DialogResult is set to, or null if the window closes another way.
            UpdaterProcess process = new UpdaterProcess(verList, strHostName, strIPAddr, customerId);
            bool? ret = process.ShowDialog();

            return ret;
        }

        /// <summary>
        /// 用于更新升级程序的配置文件
        /// </summary>
        /// <param name="customterGuid"></param>
        /// <param name="versionNum"></param>
        private void WriteAppSettingVersionNum(string customterGuid, string versionNum)
        {
            string _strPathClient = Assembly.GetEntryAssembly().Location;
            System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(_strPathClient);
            AppSettingsSection appSection = (AppSettingsSection)config.GetSection("appSettings");

            // The key is updated if present and added if not, so repeated updates keep a single
            // entry per customer GUID.
            if (appSection.Settings.AllKeys.Contains(customterGuid))
            {
                appSection.Settings[customterGuid].Value = versionNum;
            }
            else
            {
                appSection.Settings.Add(customterGuid, versionNum);
            }

            config.Save();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // All buttons are disabled so the dialog cannot be closed or restarted while the
            // worker runs.
            this.btnOK.IsEnabled = false;
            this.btnCancel.IsEnabled = false;
            this.btnClose.IsEnabled = false;
            this.progress.Value = 0;
            this.tbkCaption.Text = "正在下载版本文件，请稍候......";
            // RunWorkerAsync throws if the worker is already busy, so a second click is ignored
            // instead.
            if (!this.bw.IsBusy)
            {
                this.bw.RunWorkerAsync();
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.IsCancel = true;
            // Setting DialogResult closes the modal window, and ShowDialog returns false.
            this.DialogResult = false;
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove works only while the left button is held, so other buttons are filtered
            // out.
            if (e.LeftButton == MouseButtonState.Pressed)
                this.DragMove();
        }

        #endregion

        #region 辅助成员函数

        private string GetUpdateMemo(List<AlneDor.Model.UpVersion> lst)
        {
            string memo = "";
            foreach (AlneDor.Model.UpVersion upver in lst)
            {
                // Each version becomes a block that begins with a line break: version number,
                // upload date as yyyy-MM-dd, then its memo. An empty list gives an empty string.
                memo = memo + "\r\n版本号：[" + upver.VersionNum + "] 上传日期：" + upver.OperTime.ToString("yyyy-MM-dd") + "\r\n" + upver.Memo + "\r\n";
            }
            return memo;
        }

        /// <summary>
        /// 将下载下来的文件，写道本地应用程序目录的缓存目录里
        /// </summary>
        /// <param name="item"></param>
        /// <param name="appDir"></param>
        /// <param name="appDirUpdate"></param>
        private void DownLoadFileToClient(VersionFile item, string appDir, string appDirUpdate)
        {
            try
            {
                //查看文件 
                if (item == null)
                {
                    return;
                }
                // The server-supplied location is resolved inside the temp folder, so a path that
                // climbs out of it throws instead of writing elsewhere.
                string filePath = GetPathInsideFolder(appDirUpdate, item.DownLoadLocation);
                string dir = Path.GetDirectoryName(filePath);
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                Utilities.Document.ByteStreamToFile(filePath, item.FileContent);
                FileInfo fInfo = null;
                string fileZip = null;
                if (item.IsZip)
                {
                    //每次下载完就删掉,不会全部下载文件 
                    fInfo = new FileInfo(filePath);
                    // The archive is renamed to a fixed name in its own folder, extracted there
                    // and deleted, so only its contents remain in the temp tree.
                    fileZip = dir + "\\" + "PatchUpdateTemp.rar";
                    fInfo.MoveTo(fileZip);
                    var zip = ServiceTaker.GetService<IZip>();
                    zip.ExtractZipFile(fileZip, dir);
                    File.Delete(fileZip);
                }


                // The whole temp tree is searched after every file, so a CopyFolderFile.exe from
                // any version replaces the one in the application folder and is removed from the
                // folder the COPY step reads.
                string[] file = System.IO.Directory.GetFiles(appDirUpdate, "CopyFolderFile.exe", System.IO.SearchOption.AllDirectories);
                if (file.Length > 0)
                {
                    System.IO.File.Delete(appDir + "\\CopyFolderFile.exe");
                    System.IO.File.Copy(file[0], appDir + "\\CopyFolderFile.exe");
                    System.IO.File.Delete(file[0]);
                }


            }
            catch (Exception ex)
            {
                // Any failure escapes to the worker and reaches bw_RunWorkerCompleted as e.Error,
                // which shows the failure message.
                throw ex;
            }
        }

        /// <summary>
        /// 将相对路径组合到指定目录下，并确认结果仍位于该目录内
        /// </summary>
        /// <param name="baseDir"></param>
        /// <param name="relativePath"></param>
        /// <returns></returns>
        private static string GetPathInsideFolder(string baseDir, string relativePath)
        {
            // A trailing separator is forced so a sibling folder such as AlneDor.AutoUpdateTempX
            // does not pass the prefix test.
            string basePath = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // If relativePath is rooted, Path.Combine returns it unchanged, and the check below
            // then rejects it unless it lies inside baseDir.
            string fullPath = Path.GetFullPath(Path.Combine(basePath, relativePath));
            // For example, ..\x.dll under C:\App\AlneDor.AutoUpdateTemp resolves to C:\App\x.dll,
            // which lacks the base prefix and throws.
            if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidOperationException("文件路径超出更新目录：" + relativePath);
            }
            return fullPath;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Behaves the same as btnClose_Click: it marks the dialog cancelled and closes it with
            // a false result.
            this.IsCancel = true;
            this.DialogResult = false;
        }
        #endregion
    }
}
