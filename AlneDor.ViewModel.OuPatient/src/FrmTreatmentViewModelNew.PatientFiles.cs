/*
 * Manages a patient's report files for the treatment view model. It copies folders and files with
 * progress, overwrite and cancel callbacks, and builds the file list by merging an FTP listing
 * with the patient's local ReportFile folder. It then queues downloads. GetFileList runs on a
 * background task and pushes every change to FileList and BusyMessagePair through
 * DispatcherHelper.Invoke. It ends by calling CheckAndDownCurDocPatReports, which reads an XML
 * record of earlier downloads and passes server/local path pairs to DownFileServer. Each
 * FileTempate's Status and IsLocalFile decide, through GetCommandList, which row commands are
 * enabled. The open and delete handlers reset those fields when the file is gone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Ftp;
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
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Toolkit;
using MessageBox = AlneDor.Toolkit.MessageBox;


namespace AlneDor.ViewModel.OuPatient
{
    public partial class FrmTreatmentViewModelNew : ViewModelBase
    {
        #region  方法 

        #region  文件夹及文件的复制、剪切与删除

        /// <summary>
        ///  文件夹复制
        /// </summary>
        /// <param name="sourceDirectory"></param>
        /// <param name="destDirectory"></param>
        /// <param name="action">带文件的大小</param>
        /// <param name="canCoverAction">带文件覆盖功能（该参数传null，默认为覆盖，不提示）</param>
        /// <param name="canCancelAction">是否停止当前操作（null表示不限制）</param>
        private void CopyDirectory(string sourceDirectory, string destDirectory, Action<long, string, long> action = null, Func<string, bool> canCoverAction = null, Func<bool> canCancelAction = null)
        {
            // Cancellation is checked once per directory before anything is created, so a cancel
            // stops the recursion before the next destination folder appears.
            if (canCancelAction != null && canCancelAction())
                return;
            // The destination folder is created even when the source holds no files, so empty
            // subfolders are reproduced.
            if (!Directory.Exists(destDirectory))
            {
                Directory.CreateDirectory(destDirectory);
            }
            DirectoryInfo sourceDirInfo = new DirectoryInfo(sourceDirectory);
            // Files at this level are copied before recursing into subdirectories. Each file goes
            // through CopyFile with the same callbacks, so progress, overwrite prompts and
            // cancellation apply to every file in the tree.
            FileInfo[] fileInfo = sourceDirInfo.GetFiles();
            foreach (FileInfo fileInfo1 in fileInfo)
            {
                // Destination paths are joined with a backslash, so they assume Windows-style
                // paths.
                CopyFile(fileInfo1.FullName, string.Format("{0}\\{1}", destDirectory, fileInfo1.Name), action, canCoverAction, canCancelAction);
            }
            DirectoryInfo[] directoryInfo = sourceDirInfo.GetDirectories();
            foreach (DirectoryInfo directoryInfo1 in directoryInfo)
            {
                // Recursion depth equals the depth of the source tree; each level passes the same
                // callbacks down.
                CopyDirectory(directoryInfo1.FullName, string.Format("{0}\\{1}", destDirectory, directoryInfo1.Name), action, canCoverAction, canCancelAction);
            }
        }

        /// <summary>
        /// 文件复制
        /// </summary>
        /// <param name="sourcePath">原始路径</param>
        /// <param name="destPath">目标路径</param>
        /// <param name="action">带文件大小传递的时间操作</param>
        /// <param name="canCoverAction">覆盖文件的时间操作 该参数传null 默认为覆盖（不提示）</param>
        /// <param name="canCancelAction"></param>
        private void CopyFile(string sourcePath, string destPath, Action<long, string, long> action = null, Func<string, bool> canCoverAction = null, Func<bool> canCancelAction = null)
        {
            //执行操作前先执行是否取消方法
            if (canCancelAction != null && canCancelAction() == true)
            {
                return;
            }
            // Declared outside the try because the copy loop and its error message below still
            // need the source file's name and length.
            FileInfo fileInfo = null;
            try
            {
                fileInfo = new FileInfo(sourcePath);
                // The attributes are compared as their enum string, so only a file whose flags are
                // exactly Hidden and Temporary is skipped. For example, Hidden plus Temporary plus
                // Archive formats as "Hidden, Archive, Temporary" and is still copied.
                if (fileInfo.Attributes.ToString().Equals("Hidden, Temporary"))
                {
                    return;
                }
                // The overwrite callback is consulted only when the destination already exists.
                // Without a callback, File.Create below replaces the existing file silently.
                if ((canCoverAction != null) && File.Exists(destPath))
                {
                    if (!canCoverAction(destPath))
                    {
                        // A declined overwrite reports zero bytes copied, with the file's full
                        // length as the third argument, so the caller's progress can account for
                        // the skipped file.
                        action(0, fileInfo.Name, fileInfo.Length);
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure reading the source's metadata shows an error and skips this file.
                // The exception does not reach CopyDirectory, so sibling files continue.
                FrmShowError.Show(ex, "文件读取失败！", "系统提示！");
                return;
            }
            Stream inputStream = null;
            Stream outStream = null;
            bool cancelled = false;
            try
            {
                // The source is opened for reading. File.Create on the next line truncates or
                // creates the destination.
                inputStream = fileInfo.OpenRead();//将文件打开
                outStream = File.Create(destPath);
                long allCopyLength = fileInfo.Length;
                // 100 KB chunks (102,400 bytes). A 250,000-byte file is read as 102,400 + 102,400
                // + 45,200 bytes, and then a read of 0 ends the loop.
                int eachReadLength = 1024 * 100;
                byte[] buffer = new byte[eachReadLength];
                int readLength = 0;
                while (true)
                {
                    // Cancellation is polled before every chunk, so a long file can be abandoned
                    // at most one chunk late.
                    if (canCancelAction != null && canCancelAction() == true)
                    {
                        // Cancelling mid-copy deletes the partly written destination file below.
                        cancelled = true;
                        break;
                    }
                    readLength = inputStream.Read(buffer, 0, buffer.Length);
                    if (readLength == 0)
                        break;
                    // Each chunk is flushed as soon as it is written, so the destination on disk
                    // grows chunk by chunk.
                    outStream.Write(buffer, 0, readLength);
                    outStream.Flush();
                    if (action != null)
                    {
                        // Reports the number of bytes actually read in this chunk.
                        action(readLength, fileInfo.Name, 0);
                        // The short sleep runs only when a progress callback is present, adding at
                        // least about a millisecond per chunk. A 100 MB file is roughly 1,024
                        // chunks.
                        Thread.Sleep(1);
                    }
                }
            }
            catch (Exception ex)
            {
                // The error message names the file. The cancelled flag stays false on this path,
                // so the finally block does not delete the destination.
                FrmShowError.Show(ex, string.Format("复制文件过程中出现干扰，导致复制 {0} 文件失败！", fileInfo.Name), "系统友情提示！");
            }
            finally
            {
                // Both streams are closed before the delete on the next lines, because an open
                // handle on the destination would make File.Delete fail.
                if (inputStream != null) inputStream.Close();
                if (outStream != null) outStream.Close(); //关闭管道
                if (cancelled) File.Delete(destPath);
            }
        }

        /// <summary>
        /// 计算文件夹中的所有文件大小
        /// </summary>
        /// <param name="sourcePath">目录路径（绝对路径）</param>
        /// <returns></returns>
        private long ComputingFolderOrFileSize(string sourcePath, ref int count)
        {
            // Returns the total byte size of a file or directory tree. It also counts visited
            // entries through the ref parameter, which the caller must initialise.
            long totalSize = 0;
            // Every call increments count once for the path itself, and each file in a directory
            // adds one more. A folder with two files and one subfolder holding one file gives 1 +
            // 2 + 1 + 1 = 5. A single file path adds 1, and a path that does not exist still adds
            // 1 and contributes 0 bytes.
            count++;
            if (Directory.Exists(sourcePath))
            {
                DirectoryInfo directory = new DirectoryInfo(sourcePath);
                DirectoryInfo[] dirs = directory.GetDirectories();

                FileInfo[] files = directory.GetFiles();
                foreach (FileInfo file in files)
                {
                    // Inside directories every file's length is added, without the
                    // Hidden/Temporary check applied to a directly given file below.
                    totalSize += file.Length;
                    count++;
                }

                foreach (DirectoryInfo childDirectory in dirs)
                {
                    totalSize += ComputingFolderOrFileSize(childDirectory.FullName, ref count);
                }
            }
            else if (File.Exists(sourcePath))
            {
                FileInfo directory = new FileInfo(sourcePath);
                // A file passed directly is counted as 0 bytes when its attributes are exactly
                // Hidden and Temporary, matching the skip rule in CopyFile.
                if (!directory.Attributes.ToString().Equals("Hidden, Temporary"))
                {
                    totalSize += directory.Length;
                }
            }
            return totalSize;
        }

        #endregion

        #region  命令方法

        /// <summary>
        /// 文件操作命令 
        /// </summary>
        /// <param name="param"></param>
        private void DetermineFileHandle(object param)
        {
            // Routes a row's main action by its Status. A row already on disk is opened, and a
            // server-only row is queued for download. Other statuses and non-FileTempate
            // parameters do nothing.
            if (param is FileTempate)
            {
                var file = param as FileTempate;
                if (file.Status == (int)FileType.Local)  //打开
                {
                    OpenFile(file);
                }
                else if (file.Status == (int)FileType.Server) //下载 
                {
                    DownloadFile(file);
                }
            }
        }

        /// <summary>
        ///从本机导入报告文件 
        /// </summary> 
        private void Input()
        {
            // Imports a file chosen by the user into the current patient's ReportFile folder and
            // adds it to the list as a local row. CurrentPatient must be set.
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "所有文件 (*.*)|*.*";
            ofd.RestoreDirectory = true;
            var result = ofd.ShowDialog();
            if (result == true) //打开文件夹 
            {
                // Target folder is <_PatientFile>\<PatId>\ReportFile, the same folder GetFileList
                // scans for local files.
                string fileDirectory = _PatientFile + String.Format("\\{0}\\ReportFile", CurrentPatient.PatId.ToString());
                if (!Directory.Exists(fileDirectory))
                {
                    Directory.CreateDirectory(fileDirectory);
                }
                string copySourcePath = ofd.FileName; string copyDestPath = fileDirectory + "\\" + ofd.SafeFileName;
                // File.Copy always runs with overwrite enabled. The Yes/No prompt appears only
                // when the name is already in FileList, so a same-named file on disk that is not
                // listed is replaced without asking.
                bool isOverWrite = true;
                //ObservableCollection不是power list 所有不能用findall
                if (FileList != null && FileList.Any(p => p.Name == ofd.SafeFileName))
                {
                    //询问是否覆盖 
                    if (MessageBox.Show(string.Format("文件{0}已存在，是否覆盖该文件？", ofd.SafeFileName), "系统友情提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                        File.Copy(copySourcePath, copyDestPath, isOverWrite);
                }
                else
                    File.Copy(copySourcePath, copyDestPath, isOverWrite);

                // A new row is added only when the name is not yet listed. Overwriting an already
                // listed file updates the disk copy but keeps the existing row.
                if (FileList == null || !FileList.Any(p => p.Name == ofd.SafeFileName))
                {
                    if (FileList == null) FileList = new ObservableCollection<FileTempate>();
                    FileInfo fileInfo = new FileInfo(copyDestPath);
                    // Status 1 and isLocalFile true enable Open, Delete and Upload but not
                    // Download. The file's directory is stored as FilePath so later commands can
                    // rebuild the full path.
                    FileTempate resultFile = SetFileInfo(fileInfo, 1, true, "", fileInfo.DirectoryName);//FileStatus 1 表示已下载 
                    FileList.Add(resultFile);
                }
            }
        }
        /// <summary>
        /// 刷新患者报告文档列表 
        /// </summary>
        private void RefreshFileList()
        {
            // Nothing is reloaded when no patient is selected.
            if (CurrentPatient != null)
                GetFileList(CurrentPatient.PatId, CurrentPatient.PatientName);
        }

        /// <summary>
        /// 从服务器获取 该病人的已上传文件 
        /// </summary>
        /// <param name="patID"></param>
        private void GetFileList(int patID, string patName)
        {
            //遮罩message 
            BusyMessagePair = new KeyValuePair<string, bool>("正在检取服务器端公共资料，请稍后...", true);
            // The dispatcher helper is initialised on the calling thread before the task starts,
            // so the busy mask set above can show while the background work runs.
            DispatcherHelper.Initialize();  //防止遮罩不显示 
            // All FTP and disk work runs on a thread-pool task. Every change to bound properties
            // is marshalled back through DispatcherHelper.Invoke.
            Task.Factory.StartNew(() =>
            {
                // The remote folder is bin/PatientFile/<patID>/ReportFile/<TemplatePath>. The code
                // reads Count directly, so it relies on the listing being non-null.
                List<AlneDor.Model.Parameter.FileInfoEx> ftpFileList = FTP.GetFtpFileList(string.Format("bin/PatientFile/{0}/ReportFile/{1}", patID, AlneDor.Config.Global.TemplatePath));
                if (ftpFileList.Count > 0)
                {
                    //获取警告信息 
                    DispatcherHelper.Invoke(() =>
                    {
                        // The list is replaced, not cleared, so rows from a previously shown
                        // patient are dropped.
                        FileList = new ObservableCollection<FileTempate>();
                        ftpFileList.ForEach(p =>
                        {
                            // Server rows start with Status 0 and isLocalFile false. FileLink is
                            // the FTP address plus the same remote folder, and DownloadFile later
                            // appends the file name to it.
                            var fileInfo = SetFileInfo(p.Name, p.CreationTime, p.LastWriteTime, p.Length, 0, false, AlneDor.Config.Global.FtpAddress + "/bin/PatientFile/" + patID.ToString() + "/ReportFile/" + AlneDor.Config.Global.TemplatePath);
                            //检查文件是否已存在
                            FileInfo flFileInfo = new FileInfo(_PatientFile + string.Format("\\{0}\\{1}\\{2}", patID.ToString(), AlneDor.Config.Global.TemplatePath, p.Name));
                            // A local copy under <_PatientFile>\<patID>\<TemplatePath> counts as
                            // downloaded only when its creation time equals the server's.
                            // Otherwise that copy is deleted and the row stays a server row.
                            if (flFileInfo.Exists)
                            {
                                if (flFileInfo.CreationTime == p.CreationTime)
                                {
                                    fileInfo.Status = (int)FileType.Local;
                                    fileInfo.FilePath = _PatientFile + string.Format("\\{0}\\{1}", patID.ToString(), AlneDor.Config.Global.TemplatePath);
                                }
                                else flFileInfo.Delete();
                            }
                            // The command list is rebuilt here because Status may have changed to
                            // Local after SetFileInfo first computed it.
                            fileInfo.CommandList = GetCommandList(fileInfo.Status, false);
                            FileList.Add(fileInfo);
                        });
                    });
                }
                else
                {
                    DispatcherHelper.Invoke(() =>
                    {
                        // With no server files, the list is set to null and the mask stays visible
                        // with a notice until the local scan below hides it.
                        BusyMessagePair = new KeyValuePair<string, bool>("暂无机构公共资源，请稍后...", true);
                        FileList = null;
                    });
                }
                //遮罩检查是否已有相应文件夹 
                List<FileInfo> localFilelist;
                // The loop body breaks on both branches, so it runs exactly once. A missing
                // folder, together with its parent, is created and yields an empty file list.
                while (true) //若本地文件夹不存在就等待（服务器拉取文件） 
                {
                    // Uses patID, so switching patients while this runs still lists the folder of
                    // the patient this task was started for.
                    DirectoryInfo fileTemplateDirectory = new DirectoryInfo(_PatientFile + string.Format("\\{0}\\ReportFile", patID.ToString()));
                    if (fileTemplateDirectory.Exists)
                    {
                        localFilelist = fileTemplateDirectory.GetFiles().ToList();
                        break;
                    }
                    else//查找同级文件夹 
                    {
                        if (!Directory.Exists(fileTemplateDirectory.Parent.FullName))
                        {
                            Directory.CreateDirectory(fileTemplateDirectory.Parent.FullName);
                        }
                        //当fileTemplateDirectory不存在创建该文件夹 
                        fileTemplateDirectory.Create(); localFilelist = fileTemplateDirectory.GetFiles().ToList(); break;
                    }
                }
                // Local files are merged in only when no listed row has the same name, so a server
                // row takes precedence over a same-named local file.
                if (localFilelist.Count > 0) //是否有文件在本地文件夹中 
                {
                    DispatcherHelper.Invoke(() =>
                    {
                        if (FileList == null) FileList = new ObservableCollection<FileTempate>();
                        localFilelist.ForEach(p =>
                        {
                            if (!FileList.Any(q => q.Name == p.Name))
                            {
                                // Local-only rows get Status 1 and isLocalFile true, which enables
                                // Open, Delete and Upload but leaves the download commands
                                // disabled.
                                FileTempate fileInfo = SetFileInfo(p, 1, true, "");//FileStatus 1 表示已下载 
                                FileList.Add(fileInfo);
                            }
                        });
                        // The false flag hides the busy mask once the local merge is done.
                        BusyMessagePair = new KeyValuePair<string, bool>("正在进行检查...", false);
                    });
                }
                else
                {
                    DispatcherHelper.Invoke(() =>
                    {
                        if (FileList == null)
                        {
                            // With neither server nor local files, FileList stays null and the
                            // mask is hidden with a message saying the local folder has no report
                            // files.
                            BusyMessagePair = new KeyValuePair<string, bool>("本地文件夹中不存在报告文件", false);
                        }
                        else
                        {
                            BusyMessagePair = new KeyValuePair<string, bool>("正在进行检查...", false);
                        }
                    });
                }

                #region 文件上传所需下载信息 
                /************************************/
                //检查下载纪录表是否要进行下载
                DispatcherHelper.Invoke(() =>
                {
                    // Runs on the UI thread because the resume check can show a modal dialog.
                    CheckAndDownCurDocPatReports(patID, patName);
                });
                /************************************/
                #endregion
            });
        }

        /// <summary>
        /// 设置文件信息 
        /// </summary>
        /// <param name="info"></param>
        /// <param name="status">0表示未下载，1表示已下载</param>
        /// <returns></returns>
        private FileTempate SetFileInfo(FileInfo info, int status, bool isLocalFile, string fileLink, string filePath = "")
        {
            // Builds a list row from a file on disk. The size text comes from CountSize and the
            // enabled commands from the status/local pair.
            FileTempate fileInfo = new FileTempate
            {
                Name = info.Name,
                CreationTime = info.CreationTime,
                LastWriteTime = info.LastWriteTime,
                FileSize = CountSize(info.Length),
                Status = status,
                IsLocalFile = isLocalFile,
                FileLink = fileLink,
                FilePath = filePath,
                CommandList = GetCommandList(status, isLocalFile)
            };
            return fileInfo;
        }
        private FileTempate SetFileInfo(string name, DateTime creationTime, DateTime lastWriteTime, long length, int status, bool isLocalFile, string fileLink, string filePath = "")
        {
            // Same row construction for an FTP listing entry, taking the name, times and length as
            // separate values.
            FileTempate fileInfo = new FileTempate
            {
                Name = name,
                CreationTime = creationTime,
                LastWriteTime = lastWriteTime,
                FileSize = CountSize(length),
                Status = status,
                IsLocalFile = isLocalFile,
                FileLink = fileLink,
                FilePath = filePath,
                CommandList = GetCommandList(status, isLocalFile)
            };
            return fileInfo;
        }

        /// <summary>
        /// 获取命令集合
        /// </summary>
        /// <param name="fileStatus">文件状态-0表示未下载，1表示已下载</param>
        /// <returns></returns>
        private List<CommandInfo> GetCommandList(int fileStatus, bool isLocalFile)
        {
            // Each row gets the same seven commands; only IsCmdEditable varies. A server-only row
            // (0, false) enables Download and Delete Server File. A downloaded server row (1,
            // false) enables everything except Download. A local-only row (1, true) enables Open,
            // Open Location, Delete and Upload.
            return new List<CommandInfo>()
            {
                new CommandInfo ()
                {
                    CmdName = "下载", Command = DownloadFileCommand,
                    IsCmdEditable=fileStatus==0&&isLocalFile==false
                },
                new CommandInfo ()
                {
                    CmdName = "打开", Command = OpenFileCommand, 
                     IsCmdEditable=fileStatus == 1 
                },
                new CommandInfo ()
                {
                    CmdName = "打开文件位置", Command = OpenRootDirectoryCommand,
                     IsCmdEditable=fileStatus == 1
                },
                new CommandInfo ()
                {
                    CmdName = "重新下载",  Command = ReDownloadFileCommand, 
                     IsCmdEditable=fileStatus == 1&&isLocalFile==false
                },
                new CommandInfo ()
                {
                    CmdName = "删除", Command = DeleteFileCommand,
                    IsCmdEditable=fileStatus == 1 
                },
                  new CommandInfo ()
                {
                    CmdName = "删除服务器文件",Command = DeleteServerFileCommand,
                    IsCmdEditable=isLocalFile == false 
                },
                new CommandInfo ()
                {
                    CmdName = "上传至服务器",  Command = UpLoadFileCommand, 
                    IsCmdEditable=fileStatus == 1
                }
            };
        }
        /// <summary>
        /// 计算文件大小
        /// </summary>
        /// <param name="Size"></param>
        /// <returns></returns>
        private string CountSize(long Size)
        {
            // Formats a byte count with two decimals in the largest unit below the next threshold
            // (1024, 1,048,576, 1,073,741,824). For example, 500 gives "500.00 B" and 1536 gives
            // "1.50 KB". A negative length falls into the bytes branch.
            string m_strSize = "";
            long FactSize = 0;
            FactSize = Size;
            if (FactSize < 1024.00)
                m_strSize = FactSize.ToString("F2") + " B";
            else
                if (FactSize >= 1024.00 && FactSize < 1048576)
                    m_strSize = (FactSize / 1024.00).ToString("F2") + " KB";
                else
                    if (FactSize >= 1048576 && FactSize < 1073741824)
                        m_strSize = (FactSize / 1024.00 / 1024.00).ToString("F2") + " MB";
                    else
                        if (FactSize >= 1073741824)
                            m_strSize = (FactSize / 1024.00 / 1024.00 / 1024.00).ToString("F2") + " GB";
            return m_strSize;
        }
        #region 病人报告文件上传下载相关逻辑
        /// <summary>
        /// 获取并开始下载上属当前医生下载过的文件
        /// </summary>
        /// <param name="patID"></param>
        /// <param name="patName"></param>
        private void CheckAndDownCurDocPatReports(int patID, string patName)
        {
            // Reads the download record XML from ConfigFiles under the application base directory.
            // A null result, because the file is missing, locked or unreadable, skips the resume
            // offer.
            var result = GetXml(string.Format("{0}\\ConfigFiles\\PatientReportDownloadRecords.xml", AppDomain.CurrentDomain.BaseDirectory));
            if (result != null)
            {
                // Selects the records stored as ReportFile / Doctor<UserCode> / Patient<patID>, so
                // records are kept separately per logged-in user and patient.
                var ls = from item in result.Elements("ReportFile").Elements
                             ("Doctor" + UserProfiles.UserCode).Elements("Patient" + patID.ToString())
                         select item;
                if (ls.Count() > 0)
                {
                    // If any recorded server path is already in the download queue, the whole
                    // resume offer is skipped, so the user is not asked twice in one session.
                    bool flag = true;
                    foreach (XElement item in ls)
                    {
                        if (DownloadItems.Any(p => p.DownloadFilePath == item.Attribute("ServerPath").Value))
                        {
                            flag = false;
                            break;
                        }
                    }
                    if (flag)//若下载队列没有存在 
                    {
                        // The user confirms before every recorded file for this patient is queued
                        // again.
                        var isContinueDownPatReport = FrmMessageBox.ShowDialog(string.Format("是否进行上次【{0}】病人的报告下载任务？", patName), "系统提示");
                        if (isContinueDownPatReport == true)
                        {
                            List<KeyValuePair<string, string>> serverPathTolocalPath = new List<KeyValuePair<string, string>>();
                            foreach (var item in ls)
                            {
                                // Each record's ServerPath and LocalPath attributes become one
                                // queued pair.
                                serverPathTolocalPath.Add(new KeyValuePair<string, string>(item.Attribute("ServerPath").Value, item.Attribute("LocalPath").Value));
                            }
                            DownFileServer(serverPathTolocalPath);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 文件上传功能
        /// </summary>
        /// <param name="parameter"></param>
        private void UpLoadFile(object parameter)
        {
            // Opens the upload window modally with the full local path, file name, patient PatId
            // and patient ID. Rows without a path or name are ignored.
            if (parameter is FileTempate)
            {
                var file = parameter as FileTempate;
                if (!string.IsNullOrWhiteSpace(file.FilePath) && !string.IsNullOrWhiteSpace(file.Name))
                {
                    FrmUpLoad so = new FrmUpLoad(file.FilePath + "\\" + file.Name, file.Name, CurrentPatient.PatId, CurrentPatient.ID);
                    so.Topmost = true;
                    so.ShowDialog();
                }
            }
        }
        /// <summary>
        /// 下载服务器报告文件到本地
        /// </summary>
        /// <param name="param"></param>
        private void DownloadFile(object param)
        {
            // Accepts either a single row or a list of selected rows and builds server-to-local
            // path pairs for DownFileServer.
            if (param != null)
            {
                List<KeyValuePair<string, string>> serverPathTolocalPath = new List<KeyValuePair<string, string>>();
                FileTempate file = null;
                if (param is FileTempate)
                {
                    file = param as FileTempate;
                    // Local-only rows and rows lacking a link or name are skipped. Downloads
                    // always target <_PatientFile>\<PatId>\ReportFile\<name> for the current
                    // patient.
                    if (!file.IsLocalFile && !string.IsNullOrWhiteSpace(file.FileLink) && !string.IsNullOrWhiteSpace(file.Name))
                        serverPathTolocalPath.Add(new KeyValuePair<string, string>(file.FileLink + "\\" + file.Name, _PatientFile + @"\" + CurrentPatient.PatId.ToString() + "\\ReportFile\\" + file.Name));
                }
                else if (param is IList)
                {
                    var paramRc = param as IList;
                    foreach (var obj in paramRc)
                    {
                        file = obj as FileTempate;
                        if (!file.IsLocalFile && !string.IsNullOrWhiteSpace(file.FileLink) && !string.IsNullOrWhiteSpace(file.Name))
                            serverPathTolocalPath.Add(new KeyValuePair<string, string>(file.FileLink + "\\" + file.Name, _PatientFile + @"\" + CurrentPatient.PatId.ToString() + "\\ReportFile\\" + file.Name));
                    }
                }
                //开始下载
                DownFileServer(serverPathTolocalPath);

            }
        }

        /// <summary>
        /// 预处理下载文件信息（下载入队列）
        /// </summary>
        /// <param name="serverPathTolocalPath"></param>
        private void DownFileServer(List<KeyValuePair<string, string>> serverPathTolocalPath)
        {
            // Queues each server/local pair as a DownloadItem and records it in the XML file so
            // the download can be offered again later.
            if (serverPathTolocalPath != null && serverPathTolocalPath.Count > 0)
            {
                BusyMessagePair = new KeyValuePair<string, bool>("正在处理下载信息，请稍后...", true);
                DispatcherHelper.Initialize();  //防止遮罩不显示   
                // The duplicate check runs on a background task. Each addition is marshalled to
                // the UI thread.
                Task.Factory.StartNew(() =>
                {
                    serverPathTolocalPath.ForEach(serverPathAndlocalPath =>
                    {
                        if (!string.IsNullOrWhiteSpace(serverPathAndlocalPath.Key) && !string.IsNullOrWhiteSpace(serverPathAndlocalPath.Value))
                        {
                            //若下载队列没有存在 
                            if (DownloadItems.Any(p => p.DownloadFilePath == serverPathAndlocalPath.Key))
                            {
                                // This return only leaves the current ForEach lambda, so the other
                                // pairs are still processed. The already queued server path is not
                                // added twice.
                                return;   //下载资源已存在，不授予下载，File命令不对其禁用，所以要对个别情况作出提示。 
                            }
                            DispatcherHelper.Invoke(() =>
                            {
                                //把下载项添加到 
                                try
                                {
                                    if (DownloadItems == null)
                                    {
                                        DownloadItems = new ObservableCollection<DownloadItem>();
                                    }
                                    //界面上显示待下载的项 
                                    DownloadItem downloadItem = new DownloadItem()
                                    {
                                        DownloadFilePath = serverPathAndlocalPath.Key,
                                        Name = serverPathAndlocalPath.Value,
                                        DownloadStatus = 0,
                                        DownloadStatusDescription = "等待中  "
                                    };
                                    DownloadItems.Add(downloadItem);
                                    //把当下载项的本地地址添加到本地记录文本中 
                                    var result = WriteRecordsIntoXml(CurrentPatient.PatId, serverPathAndlocalPath.Key, serverPathAndlocalPath.Value);
                                    if (!result)
                                    {
                                        FrmMessageRemind.Show("本机读取xml文件数据失败！");
                                    }
                                    else
                                        AlneDor.Config.Global.CacheDownloadItems.Add(new KeyValuePair<int, DownloadItem>(CurrentPatient.PatId, downloadItem));
                                    // The downloads panel is shown after the first item is added.
                                    // Exceptions while queuing are ignored, so a failing item is
                                    // not retried.
                                    if (!IsShowDownloads)
                                        IsShowDownloads = true;
                                }
                                catch (Exception)
                                {
                                }
                            });
                        }
                    });

                });
            }
            else
            {
                // With nothing to queue, only the downloads panel is shown.
                if (!IsShowDownloads)
                    IsShowDownloads = true;
            }
        }

        /// <summary>
        /// 重新下载文件 
        /// </summary>
        /// <param name="param"></param>
        private void ReDownloadFile(object param)
        {
            // Only rows already on disk are re-downloaded. For a server row, DeleteFile resets it
            // to Status Server, and DownloadFile then queues it again. A local-only row is removed
            // by DeleteFile, and DownloadFile skips it because IsLocalFile is true.
            if (param is FileTempate)
            {
                var file = param as FileTempate;
                if (file.Status == (int)FileType.Local)
                {
                    DeleteFile(file);//删除之后，下载
                    DownloadFile(file);
                }
            }
        }

        #region 异步下载文件
        /// <summary>
        /// 异步任务开启下载
        /// </summary>
        /// <param name="Url"></param>
        /// <param name="Path"></param>
        /// <param name="CancelAction"></param>
        /// <param name="PauseAction"></param>
        /// <param name="DownloadProgressAction"></param>
        /// <param name="CompleteAction"></param>
        private void AsyncTaskDownFileToStream(string Url, string Path, Func<bool> CancelAction, Func<bool> PauseAction, Action<int, long, long> DownloadProgressAction, Action<bool, string> CompleteAction)
        {
            //异步下载 
            DispatcherHelper.Initialize();  //防止遮罩不显示 
            // The FTP transfer runs on a background task. Cancel, pause and progress callbacks go
            // straight to FtpDownloadRc, and only completion is marshalled to the UI thread.
            Task.Factory.StartNew(() =>
            {
                FTP.FtpDownloadRc(Url, Path, CancelAction, PauseAction, DownloadProgressAction, (isCompleted, resultMessage) =>
                {

                    DispatcherHelper.Invoke(() =>
                    {
                        // On success the caller receives an empty message instead of whatever the
                        // FTP layer reported; on failure its message is passed through.
                        if (isCompleted)
                        {
                            if (CompleteAction != null)
                            {
                                CompleteAction(true, string.Empty);
                            }
                        }
                        else
                        {
                            if (CompleteAction != null)
                            {
                                CompleteAction(false, resultMessage);
                            }
                        }
                    });
                });
            });
        }
        #endregion
        /// <summary>
        /// 在下载队列中删除项目
        /// </summary>
        /// <param name="serverPath"></param>
        /// <param name="fileName"></param>
        private void DeleteDownloadItem(string serverPath, string fileName)
        {
            // A download item matches when its DownloadFilePath contains the row's FileLink and
            // its Name (the local path) ends with the file name. Both hold for items queued by
            // DownloadFile, which builds them from FileLink + "\" + name and a path ending in the
            // name.
            if (!string.IsNullOrWhiteSpace(serverPath) && !string.IsNullOrWhiteSpace(fileName) &&
                DownloadItems.Any(p => p.DownloadFilePath.Contains(serverPath) && p.Name.EndsWith(fileName)))
            {
                if (!IsShowDownloads)
                    IsShowDownloads = true;
                // List.Find returns a default pair when nothing matches, and removing that pair
                // leaves the cache unchanged. Only the first matching queue item is removed below.
                AlneDor.Config.Global.CacheDownloadItems.Remove(AlneDor.Config.Global.CacheDownloadItems.Find(p => p.Value.DownloadFilePath.Contains(serverPath) && p.Value.Name.EndsWith(fileName)));
                var result = DownloadItems.First(p => p.DownloadFilePath.Contains(serverPath) && p.Name.EndsWith(fileName));
                DownloadItems.Remove(result);
            }
        }
        #region 打开 删除相关功能逻辑
        /// <summary>
        /// 打开文件
        /// </summary>
        /// <param name="param"></param>
        private void OpenFile(object param)
        {
            // The downloads panel is hidden so the opened file or any message is not behind it.
            if (IsShowDownloads)//遮罩消失 
                IsShowDownloads = false;
            if (param is FileTempate)
            {
                var file = param as FileTempate;
                if (!string.IsNullOrWhiteSpace(file.FilePath) && !string.IsNullOrWhiteSpace(file.Name))
                {
                    var absolutelyFilePath = file.FilePath + "\\" + file.Name;
                    FileInfo info = new FileInfo(absolutelyFilePath);
                    if (info.Exists)
                        Process.Start(absolutelyFilePath);
                    else
                    {
                        FrmMessageRemind.Show("此文件不存在，可能已被删除或移动到其他位置！");
                        //设置 文件状态为未下载 
                        if (file.IsLocalFile) FileList.Remove(file);
                        else
                        {
                            file.Status = (int)FileType.Server; file.FilePath = ""; file.CommandList = GetCommandList(0, false);
                        }
                    }
                }
                else
                    FileList.Remove(file);//已被下载任务弄错信息  remove
            }
        }

        /// <summary>
        /// 打开文件所在的目录
        /// </summary>
        /// <param name="param"></param>
        private void OpenRootDirectory(object param)
        {
            if (IsShowDownloads)//遮罩消失 
                IsShowDownloads = false;
            if (param is FileTempate)
            {
                var file = param as FileTempate;
                if (!string.IsNullOrWhiteSpace(file.FilePath) && !string.IsNullOrWhiteSpace(file.Name))
                {
                    var directory = file.FilePath;
                    if (Directory.Exists(file.FilePath))
                    {
                        if (File.Exists(file.FilePath + "\\" + file.Name))
                            Process.Start("Explorer.exe", @"/select," + file.FilePath + "\\" + file.Name);
                        else
                        {
                            //设置 文件状态为未下载 
                            if (file.IsLocalFile) FileList.Remove(file);
                            else
                            {
                                // The file is gone but its folder exists, so the row is reset or
                                // removed as in OpenFile, and Explorer opens the folder.
                                file.Status = (int)FileType.Server; file.FilePath = ""; file.CommandList = GetCommandList(0, false);
                            }
                            Process.Start(directory);
                        }

                    }
                    else//不存在该文件夹 
                    {
                        //设置 文件状态为未下载 
                        if (file.IsLocalFile) FileList.Remove(file);
                        else
                        {
                            file.Status = (int)FileType.Server; file.FilePath = ""; file.CommandList = GetCommandList(0, false);
                        }
                        // A missing folder is recreated so Explorer has a folder to open after the
                        // row has been reset.
                        Directory.CreateDirectory(directory);
                        Process.Start(directory);
                    }
                }
                else
                    FileList.Remove(file);//已被下载任务弄错信息  remove
            }
        }
        /// <summary>
        /// 删除本机文件 
        /// </summary>
        /// <param name="param"></param>
        private void DeleteFile(object param)
        {
            if (param is FileTempate)
            {
                var file = param as FileTempate;
                if (!string.IsNullOrWhiteSpace(file.FilePath) && !string.IsNullOrWhiteSpace(file.Name))
                {
                    var absolutelyPath = file.FilePath + "\\" + file.Name;
                    FileInfo info = new FileInfo(absolutelyPath);
                    if (info.Exists)
                    {
                        // The file is deleted from disk. A local-only row is then removed, while a
                        // downloaded server row reverts to Status Server so it can be downloaded
                        // again.
                        info.Delete();//这样删除不妥！XP系统 需将文件设置为在资源管理器中隐藏 ,视图选项卡中 
                        if (file.IsLocalFile) //删除本地创建的文件
                        {
                            if (IsShowDownloads)
                                IsShowDownloads = false;
                            FileList.Remove(file);//已被下载任务弄错信息  remove
                        }
                        else//删除从服务器上下载的文件 
                        {
                            file.Status = (int)FileType.Server; file.FilePath = ""; file.CommandList = GetCommandList(0, false);
                        }
                    }
                    else//删除本机不存在文件 
                    {
                        // If the file is already absent, the row is removed regardless of whether
                        // it came from the server.
                        if (IsShowDownloads)
                            IsShowDownloads = false;
                        FileList.Remove(file);//已被下载任务弄错信息  remove
                    }
                }
                else
                {
                    if (IsShowDownloads)
                        IsShowDownloads = false;
                    FileList.Remove(file);//已被下载任务弄错信息  remove
                }
                //需要对当前下载项的信息做出相应的改变
                DeleteDownloadItem(file.FileLink, file.Name);
            }
            else
            {
                if (IsShowDownloads)
                    IsShowDownloads = false;
            }
        }
        /// <summary>
        /// 删除服务器文件
        /// </summary>
        /// <param name="parameter"></param>
        private void DeleteServerFile(object parameter)
        {
            if (parameter is FileTempate)
            {
                var file = parameter as FileTempate;
                if (!string.IsNullOrWhiteSpace(file.Name))
                {
                    // A new FTP helper is created for each call with the globally configured
                    // address and credentials.
                    FTPHelper fh = new FTPHelper(new Uri(AlneDor.Config.Global.FtpAddress), AlneDor.Config.Global.FtpUser, AlneDor.Config.Global.FtpPWD);
                    // The remote folder here ends with the current patient's ID, while GetFileList
                    // lists a folder ending with Global.TemplatePath.
                    string serverUrl = string.Format("bin/PatientFile/{0}/ReportFile/{1}", CurrentPatient.PatId.ToString(), CurrentPatient.ID.ToString());
                    // Existence is checked first, so a missing file only shows a message. After a
                    // deletion the list is reloaded from the server.
                    if (fh.FtpFileExist(serverUrl, file.Name))
                    {
                        fh.DeleteFile(serverUrl, file.Name);
                        FrmMessageRemind.Show("删除成功！");
                        //删除成功则刷新服务器下列表
                        RefreshFileList();
                    }
                    else
                        FrmMessageRemind.Show("服务器不存在该文件，无法删除！");
                }
            }
        }
        #endregion
        #endregion
        /// <summary>
        /// 将数据写入xml文件中
        /// </summary>
        /// <param name="serverPath"></param>
        /// <param name="localPath"></param>
        /// <returns></returns>
        private bool WriteRecordsIntoXml(int patID, string serverPath, string localPath)
        {
            // Returns false without touching any file when patID is 0 or negative.
            var result = false;
            if (patID > 0)
            {
                XDocument xmlResult = null;
                var physicalPath = string.Format("{0}ConfigFiles", AppDomain.CurrentDomain.BaseDirectory);
                // Each of the three branches sets result to true. A missing folder or file starts
                // an empty document, and an existing file is loaded through GetXml.
                if (!Directory.Exists(physicalPath))
                {
                    Directory.CreateDirectory(physicalPath);
                    xmlResult = new XDocument(new XDeclaration("1.0", "utf-8", "yes"));
                    result = true;
                }
                else
                {
                    if (!File.Exists(physicalPath + @"\PatientReportDownloadRecords.xml"))
                    {
                        xmlResult = new XDocument(new XDeclaration("1.0", "utf-8", "yes"));
                        result = true;
                    }
                    else
                    {
                        xmlResult = GetXml(physicalPath + @"\PatientReportDownloadRecords.xml");
                        result = true;
                    }
                }
                if (result)
                {
                    // GetXml returns null for a locked or unparsable file, and that makes the
                    // method return false.
                    if (xmlResult != null)
                    {
                        // Ensures the ReportFile root and the Doctor<UserCode> element exist. In a
                        // new document the added ReportFile element becomes the root.
                        if (!(xmlResult.Descendants("ReportFile").Count() > 0))
                            xmlResult.Add(new XElement("ReportFile"));
                        if (!(xmlResult.Elements("ReportFile").Descendants("Doctor" + UserProfiles.UserCode).Count() > 0))
                            xmlResult.Element("ReportFile").Add(new XElement("Doctor" + UserProfiles.UserCode));

                        var resultSet = from item in xmlResult.Elements("ReportFile").Elements("Doctor" + UserProfiles.UserCode).Elements
                                            ("Patient" + patID.ToString())
                                        select item;

                        // A server path already recorded once for this patient is not written
                        // again; a new server path is appended as its own record.
                        int samePathCount = resultSet.Count(p => (string)p.Attribute("ServerPath") == serverPath);
                        // Exactly one existing record with this server path counts as success
                        // without saving, even if its LocalPath differs.
                        if (samePathCount == 1)
                        {
                            result = true;
                        }
                        else if (samePathCount == 0)
                        {
                            //如果本机未存储此路径则新增
                            xmlResult.Element("ReportFile").Element("Doctor" + UserProfiles.UserCode).Add(new XElement("Patient" + patID.ToString()
                              , new XAttribute("ServerPath", serverPath), new XAttribute("LocalPath", localPath)));
                            //存储xml
                            xmlResult.Save(physicalPath + @"\PatientReportDownloadRecords.xml");
                            result = true;
                        }
                        else
                        {
                            //清除之前的缓存
                            result = ClearRecordsForXml(patID, serverPath, localPath);
                            if (result)
                            {
                                xmlResult = GetXml(physicalPath + @"\PatientReportDownloadRecords.xml");
                                if (xmlResult != null)
                                {
                                    //添加新的路径
                                    xmlResult.Element("ReportFile").Element("Doctor" + UserProfiles.UserCode).Add(new XElement("Patient" + patID.ToString()
                                      , new XAttribute("ServerPath", serverPath), new XAttribute("LocalPath", localPath)));
                                    //存储xml
                                    xmlResult.Save(physicalPath + @"\PatientReportDownloadRecords.xml");
                                    result = true;
                                }
                                else
                                    result = false;
                            }
                        }
                    }
                    else
                        result = false;
                }
                else
                    result = WriteRecordsIntoXml(patID, serverPath, localPath);//若已经清除缓存则从新加载本函数
            }
            return result;
        }


        /// <summary>
        /// 检索xml文件
        /// </summary>
        /// <param name="xmlPath"></param>
        /// <returns></returns>
        private XDocument GetXml(string xmlPath)
        {
            // Returns the parsed document, or null when the file is missing, occupied, or cannot
            // be parsed.
            XDocument result = null;
            //检索文件是否存在 
            if (File.Exists(xmlPath))
            {
                //确定文件是否被占用 
                if (!ConfirmedFileIsOccupied(xmlPath))
                {
                    //打开xml文件 
                    try
                    {
                        result = XDocument.Load(xmlPath);
                    }
                    catch (Exception)
                    {
                        // A file that fails to parse is deleted, so the next WriteRecordsIntoXml
                        // call starts a fresh document.
                        File.Delete(xmlPath);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// 确定文件是否被进程占用
        /// </summary>
        /// <param name="addressPath">文件地址（绝对路径）</param>
        /// <returns></returns>
        private bool ConfirmedFileIsOccupied(string addressPath)
        {
            var flag = false;
            if (!string.IsNullOrWhiteSpace(addressPath) && File.Exists(addressPath))
            {
                FileStream fileStream = null;
                try
                {
                    // Opening with FileShare.None fails if any other handle is open. Any failure,
                    // including access errors, is treated as occupied.
                    fileStream = new System.IO.FileStream(addressPath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.None);
                }
                catch (Exception)
                {
                    flag = true;
                    //已被其他进程打开 
                }
                finally
                {
                    if (fileStream != null)
                    {
                        fileStream.Close();
                    }
                }
            }

            if (flag)
            {
                // The prompt defaults to No. Declining keeps the flag true, and GetXml then
                // returns null.
                var result = MessageBox.Show("重要文件正在被占用中，无法使用！是否强制解除文件占用？", "系统提示", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                if (result == MessageBoxResult.Yes)
                {
                    flag = false;
                    try
                    {
                        Process p = new Process();
                        // The handle.exe tool is run with the quoted path (embedded quotes
                        // stripped) and its output captured. Starting it fails if the tool cannot
                        // be found, which is caught below.
                        p.StartInfo.FileName = "handle.exe";
                        p.StartInfo.Arguments = "\"" + addressPath.Replace("\"", "") + "\" /accepteula";
                        p.StartInfo.UseShellExecute = false;
                        p.StartInfo.RedirectStandardOutput = true;
                        p.Start();
                        // The output is read before WaitForExit, so a tool that writes more than
                        // the pipe buffer holds cannot block.
                        string outPut = p.StandardOutput.ReadToEnd();
                        p.WaitForExit();
                        p.Dispose();
                        // The lookbehind and lookahead capture only the digits after "pid:", so
                        // each match is a process ID, as in the sample in the trailing comment.
                        string regexText = @"(?<=\s+pid:\s+)\b(\d+)\b(?=\s+)"; //pid:    4888   type: File
                        foreach (Match m in Regex.Matches(outPut, regexText)) //Regex.Matches是一个重载方法
                        {
                            // Every process listed as holding the file is killed, and the flag
                            // stays false without rechecking the file.
                            Process.GetProcessById(int.Parse(m.Value)).Kill();
                        }
                    }
                    catch (Exception)
                    {
                        // Any failure while running the tool, parsing an ID or killing a process
                        // marks the file as still occupied.
                        flag = true;
                        MessageBox.Show("解除占用失败！", "系统友情提示");
                        //解除进程占用失败 
                    }
                }
            }
            return flag;
        }
        #endregion

        #endregion

    }

}
