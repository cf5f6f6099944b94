/*
 * Loads a patient's membership-card records, physical-exam results and report files, downloads
 * missing reports, and copies files and folders with progress reporting. Each loader does its
 * fetching and sorting on a background task and then hands the result to the UI thread through
 * DispatcherHelper, so bound properties are only set there. The file list merges server entries
 * with the local cache folder. On the first load after the form opens, that list drives
 * CheckAndDownCurDocPatReports, whose download items share a per-patient XML record with
 * WriteRecordsIntoXml and ClearRecordsForXml. Copy sums the source size and then drives
 * CopyDirectory and CopyFile, whose per-chunk callbacks feed a throttled progress event.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Xml.Linq;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Config;
using AlneDor.Config.Business;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Toolkit;
using AlneDor.Model.Custom;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 门诊病历查询视图业务逻辑。
    /// </summary>
    public partial class FrmPatientAllInfoViewModel : ViewModelBase
    {
        #region [会员卡充值记录列表]
        /// <summary>
        /// 点击会员卡列表调用,获取PM实体
        /// </summary>
        /// <param name="obj"></param>
        private void Rfl_SetSelectedItem(object obj)
        {
            #region
            // The selected row gets its own busy flag while the form-level flag is cleared, so
            // only that row shows progress during the fetch.
            try
            {
                RechargeRecords currentVIPCardInfo = obj as RechargeRecords;

                currentVIPCardInfo.ProgressIsBusy = true;
                this.ProgressIsBusy = false;

                // The row is passed as the task state and read back inside the task. The catch
                // block uses the captured variable, which refers to the same object.
                System.Threading.Tasks.Task.Factory.StartNew((state) =>
                {
                    try
                    {
                        RechargeRecords rechargeRecords = state as RechargeRecords;
                        // The service call runs off the UI thread, keyed by the card ID of the
                        // clicked row.
                        PMVIPConsumingRecords VIPConsumingRecord = AlneDor.Config.Service.OuPatient.GetVIPConsumingRecordsByVIPCardID(rechargeRecords.VIPCardInfo.VIPCardID);

                        VIPConsumingRecord.RechargeDtl = VIPConsumingRecord.RechargeDtl.OrderByDescending(t => t.ID).ToList();
                        // Enumerable.OrderBy is a stable sort, so in a chain the last key is
                        // primary and earlier keys break ties: active entries come first, then the
                        // latest charge time, then ascending ID.
                        VIPConsumingRecord.VipReckoningChargeDtl = VIPConsumingRecord.VipReckoningChargeDtl.OrderBy(t => t.ID).OrderByDescending(t => t.LastChargeTime).OrderByDescending(t => t.IsActive).ToList();
                        VIPConsumingRecord.VipIntegralDtl = VIPConsumingRecord.VipIntegralDtl.OrderByDescending(t => t.ID).ToList();
                        // By the same stable-sort rule, members are ordered by active first, then
                        // card holders, then descending age.
                        VIPConsumingRecord.MemberDtl = VIPConsumingRecord.MemberDtl.OrderByDescending(t => t.Age).OrderByDescending(t => t.IsCardHolder).OrderByDescending(t => t.IsActive).ToList();
                        VIPConsumingRecord.VIPCardLogDtl = VIPConsumingRecord.VIPCardLogDtl.OrderByDescending(t => t.ID).ToList();


                        // The sorted result is assigned on the UI thread because VIPRecordsInfo
                        // belongs to a row that the view is bound to.
                        DispatcherHelper.CheckBeginInvokeOnUI<RechargeRecords, PMVIPConsumingRecords>((PMMedicalRecordInfo, PMConsumingRecords) =>
                        {
                            PMMedicalRecordInfo.VIPRecordsInfo = PMConsumingRecords;
                        }, rechargeRecords, VIPConsumingRecord);

                    }
                    catch (Exception ex)
                    {
                        // On failure, the row's busy flag is reset before the error is shown. The
                        // success path does not touch it here.
                        currentVIPCardInfo.ProgressIsBusy = false;
                        FrmShowError.Show(ex);
                    }
                }, currentVIPCardInfo);
            }

            catch (System.Exception ex)
            {
                FrmShowError.Show(ex);
            }


            #endregion
        }
        #endregion

        #region [(体检记录)点击体检列表]
        /// <summary>
        /// 点击体检列表调用,获取PM实体
        /// </summary>
        /// <param name="obj"></param>
        private void TJRecords_SetSelectedItem(object obj)
        {
            #region
            // Same pattern as the card-list handler, but it groups exam item results by check
            // location for the selected exam record.
            try
            {
                TJRecordsInfo currentTJRecordsInfo = obj as TJRecordsInfo;

                currentTJRecordsInfo.ProgressIsBusy = true;
                this.ProgressIsBusy = false;

                System.Threading.Tasks.Task.Factory.StartNew((state) =>
                {
                    try
                    {
                        TJRecordsInfo tjRecordsInfo = state as TJRecordsInfo;
                        // All item rows for the exam are fetched by registration ID in one call
                        // and then grouped locally.
                        List<uspTjItemRecordResult> TJItemRecordResultList = OuPatientBusiness.GetTjItemRecordResult(tjRecordsInfo.TJTotalSummaryInfo.MZRegID);
                        List<TjItemResultInfo> resultList = new List<TjItemResultInfo>();
                        // CopyTo yields the location IDs as strings, and Distinct leaves one entry
                        // per location. For example, rows at locations 3, 3 and 5 become "3" and
                        // "5", producing two groups.
                        List<string> LocationIDList = TJItemRecordResultList.CopyTo("TjLocationID").Distinct().ToList();
                        foreach (var item in LocationIDList)
                        {
                            // Each string ID is parsed back to an int to match the rows for that
                            // location.
                            List<uspTjItemRecordResult> TJItemRecordResult = TJItemRecordResultList.FindAll(t => t.TjLocationID == int.Parse(item));
                            TjItemResultInfo temp = new TjItemResultInfo();
                            // Location-level fields such as summary, suggestion, doctor and
                            // completion state are copied from the first row of the group. This
                            // relies on every row of a location carrying the same values.
                            uspTjItemRecordResult uspTempItem = TJItemRecordResult.FirstOrDefault();
                            temp.TjLocationName = uspTempItem.TjLocationName;
                            temp.Summary = uspTempItem.Summary;
                            temp.Suggestion = uspTempItem.Suggestion;
                            temp.DoctorName = uspTempItem.DoctorName;
                            temp.IsCheckLocation = uspTempItem.IsCheckLocation;
                            temp.SummaryOperTime = uspTempItem.SummaryOperTime;
                            temp.IsOver = uspTempItem.IsOver;
                            // Inside a group, item rows are listed in ascending ID order.
                            temp.TJItemRecordResultInfo = TJItemRecordResult.OrderBy(t => t.ID).ToList();
                            resultList.Add(temp);
                        }

                        // Publishing on the UI thread replaces the row's whole list at once,
                        // rather than filling it item by item.
                        DispatcherHelper.CheckBeginInvokeOnUI<TJRecordsInfo, List<TjItemResultInfo>>((PMTJRecordsInfo, List) =>
                        {
                            PMTJRecordsInfo.TJItemRecordResultList = List;
                        }, tjRecordsInfo, resultList);

                    }
                    catch (Exception ex)
                    {
                        currentTJRecordsInfo.ProgressIsBusy = false;
                        FrmShowError.Show(ex);
                    }
                }, currentTJRecordsInfo);
            }

            catch (System.Exception ex)
            {
                FrmShowError.Show(ex);
            }


            #endregion
        }
        #endregion




        #region [文件管理]

        /// <summary>
        /// 最终获取的文件模板列表
        /// </summary>
        private void GetFileInfoList(int patID, string patName)
        {
            // The list is built off the UI thread from the server's file list and from the
            // patient's local ReportFile cache folder.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    ReturnValue response = CommonServices.GetFileInfoListByPatID(patID);
                    ObservableCollection<FileTempate> TempList = new ObservableCollection<FileTempate>();

                    //文件服务器获取的文件列表
                    PMFileReturnValue Sresponse = new PMFileReturnValue();
                    // 本地缓存地址获取的文件列表
                    List<FileInfo> fileList = FileHelper.GetFileList(_PatientFile + @"\" + patID + @"\ReportFile");

                    // A non-zero error code or an empty result skips the server merge, so only
                    // local files are listed. Any error message is still shown later on the UI
                    // thread.
                    if (response.ErrorCode == 0 && response.Returns != null)
                    {
                        // Returns may arrive either as a typed object or as JSON text. In the JSON
                        // case, the FileList value is serialized again and then read as a list of
                        // FileInfoEx.
                        if (response.Returns is PMFileReturnValue)
                            Sresponse = response.Returns as PMFileReturnValue;
                        else
                        {
                            var dic = new DrameTix.Tool.SerializerReverse().Json<Dictionary<string, object>>(response.Returns.ToString());
                            if (dic["FileList"] != null)
                            {
                                Sresponse.FileList = new DrameTix.Tool.SerializerReverse().Json<List<AlneDor.Model.Parameter.FileInfoEx>>(
                                                     new DrameTix.Tool.Serializer().Json(dic["FileList"]));
                            }
                        }

                        // 服务器的文件列表
                        List<FileInfoEx> SList = Sresponse.FileList;
                        //加到DS列表中
                        foreach (var item in SList)
                        {
                            //本地存在
                            if (fileList.Any(t => t.Name == item.Name))
                            {
                                //本地文件加载到DS列表
                                FileInfo fi = fileList.Find(t => t.Name == item.Name);
                                // A server file that already exists locally by name is listed from
                                // the local FileInfo, keeping the server directory for reference.
                                TempList.Add(SetFileInfo(fi, FileType.Local, false, item.DirectoryName, fi.DirectoryName));
                            }
                            else
                            {
                                //否则没有下载的文件也加到DS列表
                                TempList.Add(SetFileInfo(item.Name, item.CreationTime, item.LastWriteTime,
                                                         item.Length, FileType.Server, false, item.DirectoryName));
                            }
                        }
                    }
                    // 把本地文件加到文件列表
                    foreach (var item in fileList)
                    {
                        // Local files with no server entry of the same name are added too, with an
                        // empty server directory. Name is the only matching key.
                        if (!TempList.Any(t => t.Name == item.Name)) TempList.Add(SetFileInfo(item, FileType.Local, true, "", item.DirectoryName));
                    }
                    // Newest files come first. The empty case is skipped and keeps the freshly
                    // created collection.
                    if (TempList.Count > 0) TempList = TempList.OrderByDescending(t => t.CreationTime).ToObservableCollection();
                    DispatcherHelper.CheckBeginInvokeOnUI<string, ObservableCollection<FileTempate>>((ErrorMsg, tempList) =>
                    {
                        FileList = tempList;
                        if (!string.IsNullOrWhiteSpace(ErrorMsg)) FrmShowError.Show(ErrorMsg);
                        // IsOpenForm is true only until the first successful list on a newly
                        // opened form. That run restores this patient's cached download items and
                        // starts downloads, and later refreshes skip this step.
                        if (IsOpenForm)
                        {
                            // [刚开窗口时开启下载子项]
                            //检查当前病人的下载子项，并下载数据未下载完毕的
                            List<KeyValuePair<int, DownloadItem>> DownloadItemList = AlneDor.Config.Global.CacheDownloadItems.FindAll(t => t.Key == patID);
                            foreach (var item in DownloadItemList) DownloadItems.Add(item.Value);
                            // This has to run after FileList is assigned, because
                            // CheckAndDownCurDocPatReports reads FileList to decide what to
                            // download.
                            CheckAndDownCurDocPatReports(patID, patName);
                            IsOpenForm = false;
                        }
                    }, response.ErrorMsg, TempList);
                }
                catch (Exception ex)
                {
                    FrmShowError.Show(ex);
                }
                finally
                {
                    // The busy message is cleared in finally, so it goes away whether loading
                    // succeeded or failed.
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        BusyMessagePair = new KeyValuePair<string, bool>(string.Empty, false);
                    });
                }
            });
        }

        /// <summary>
        /// 获取当前病人的子项列表返回XML到文件中
        /// </summary>
        /// <param name="patID">病人ID</param>
        /// <param name="serverPath"></param>
        /// <param name="localPath"></param>
        /// <returns></returns>
        private bool WriteRecordsIntoXml(int patID, string serverPath, string localPath)
        {

            // The local path is created before the XML record is looked up. The method returns
            // true only when GetXmlElement returns null for this patient's record, and that result
            // is what lets a download be queued.
            FileHelper.CreatePath(localPath);

            if (FileHelper.GetXmlElement(serverPath, "File("+patID+")", "Item", localPath) == null)
            {

                return true;
            }

            else
                return false;
        }

       /// <summary>
        /// 下载完成清除下载列表
        /// </summary>
        /// <param name="patID">病人ID</param>
        /// <param name="serverPath"></param>
        /// <param name="localPath"></param>
        private void ClearRecordsForXml(int patID, string serverPath, string localPath)
        {
            // The lookup runs twice: once as a guard and once for the elements to edit. Only items
            // whose ServerPath and LocalPath attributes both match are removed, and then the
            // patient's record file is saved again.
            if (FileHelper.GetXmlElement(serverPath, "File(" + patID + ")", "Item", localPath) != null)
            {
                FileHelper.CreatePath(localPath);
                var Items = FileHelper.GetXmlElement(serverPath, "File(" + patID + ")", "Item", localPath);
                IEnumerable<XElement> findElement = Items.Where(e => e.Attribute("ServerPath").Value == serverPath &&
                                                                     e.Attribute("LocalPath").Value == localPath);

                foreach (var item in findElement)
                {
                    item.Remove();
                }
                FileHelper.SaveXmlFile(serverPath + "\\"+ "File(" + patID + ")", localPath);
            }
        }
        #region [下载]
        /// <summary>
        /// 检查和下载当前病人列表
        /// </summary>
        /// <param name="PatId"></param>
        private void CheckAndDownCurDocPatReports(int PatId, string PatName)
        {
            // Nothing happens while CurPatDownLoading is set or when FileList is empty.
            if (!CurPatDownLoading)
            {

                if (FileList != null && FileList.Count > 0)
                {
                    List<KeyValuePair<string, string>> serverPathTolocalPath = new List<KeyValuePair<string, string>>();
                    foreach (var item in FileList)
                    {
                        //下载文件
                        string serverPath;
                        serverPath = item.FileLink + @"\" + item.Name;
                        // Entries with Exist set are skipped. The others map a server path made
                        // from FileLink and Name to the patient's ReportFile folder.
                        if (item.Exist) continue;
                        string localPath = _PatientFile + @"\" + PatId + @"\ReportFile\" + item.Name;
                        // KeyValuePair compares both strings by value, so the same server and
                        // local pair is queued only once.
                        if (!serverPathTolocalPath.Contains(new KeyValuePair<string, string>(serverPath, localPath))) serverPathTolocalPath.Add(new KeyValuePair<string, string>(serverPath, localPath));
                    }
                    Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            foreach (var item in serverPathTolocalPath)
                            {
                                // A download is only created when WriteRecordsIntoXml returns true
                                // for that pair.
                                if (WriteRecordsIntoXml(PatId, item.Key, item.Value))
                                {
                                    DownloadItem downloadItem = null;
                                    // The completion action captures downloadItem, which is
                                    // assigned on the next statement. When the action runs, it
                                    // removes this item from DownloadItems and from the global
                                    // cache for this patient, then clears the item's XML record.
                                    Action action = () =>
                                    {
                                        //下载完成后从下载列表移除
                                        if (DownloadItems.SingleOrDefault(d => d == downloadItem) != null)
                                        {
                                            Global.CacheDownloadItems.Remove(Global.CacheDownloadItems.Find(t => t.Key == PatId && t.Value == downloadItem));
                                            DownloadItems.Remove(DownloadItems.SingleOrDefault(d => d == downloadItem));
                                        }

                                        ClearRecordsForXml(PatId, item.Key, item.Value);
                                    };
                                    downloadItem = new DownloadItem(item.Key, item.Value, AsyncTaskDownFileToStream, action);
                                    // The list and global cache are changed on the UI thread. A
                                    // new item is registered and started, while an item already in
                                    // the list is only resumed if it is not currently downloading.
                                    DispatcherHelper.CheckBeginInvokeOnUI<DownloadItem, KeyValuePair<string, string>>((DownLoadItem, Item) =>
                                    {
                                        if (DownloadItems.Any(t => t == DownLoadItem) == false)
                                        {
                                            Global.CacheDownloadItems.Add(new KeyValuePair<int, DownloadItem>(PatId, DownLoadItem));
                                            DownloadItems.Add(DownLoadItem);
                                            DownLoadItem.Start();
                                        }
                                        else
                                        {
                                            DownloadItem temp = DownloadItems.First(t => t == DownLoadItem);
                                            if (!temp.IsDownloading)
                                                temp.GoOnStart();
                                        }

                                    }, downloadItem, item);
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            FrmShowError.Show(ex);

                        }
                        finally
                        {
                            // Whatever the outcome, the busy message is cleared and the downloads
                            // panel is made visible.
                            DispatcherHelper.CheckBeginInvokeOnUI(() =>
                            {
                                BusyMessagePair = new KeyValuePair<string, bool>(string.Empty, false);
                                if (!IsShowDownloads) IsShowDownloads = true;
                            });
                        }
                    });

                }


            }
        }
        #endregion
        #region [文件操作方法]
        /// <summary> 
        /// 复制文件
        /// </summary> 
        /// <param name="sourcePath">源文件路径</param> 
        /// <param name="destPath">目标文件路径</param> 
        /// <param name="action">action(已复制的字节数, 文件名, 减去的字节数)</param>
        /// <param name="canCoverAction">文件存在时的回调，返回true替换文件</param>
        /// <param name="canCancelAction">返回true取消操作</param>
        private void CopyFile(string sourcePath, string destPath, Action<long, string, long> action,
                              Func<string, bool> canCoverAction = null, Func<bool> canCancelAction = null)
        {
            // The file name is the text after the last backslash and is passed to every progress
            // callback.
            string fileName = sourcePath.Substring(sourcePath.LastIndexOf(@"\") + 1);
            if (canCancelAction != null && canCancelAction()) return;

            //当目标路径存在目标文件并且选择不覆盖，则退出，否则就写0字节，覆盖目标文件
            if (File.Exists(destPath) && !canCoverAction(destPath))
            {
                long bytes = 0;
                action(bytes, fileName, new FileInfo(destPath).Length);
                return;
            }
            using (System.IO.FileStream fromStream = new System.IO.FileStream(sourcePath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            using (System.IO.FileStream toStream = new System.IO.FileStream(destPath, System.IO.FileMode.Create, System.IO.FileAccess.Write))
            {

                long fileLength = fromStream.Length;
                int buffSize = Global.FileBufferByteLength;

                byte[] buff;
                // Sources under 4 MiB (4,194,304 bytes) use a 4096-byte buffer. Larger ones use
                // Global.FileBufferByteLength.
                if (fileLength < 1024 * 1024 * 4)
                    buff = new byte[4096];
                else
                    buff = new byte[buffSize];
                while (true)
                {
                    // Cancellation is checked before every chunk. When set, the partial target is
                    // closed and deleted, so a cancelled file leaves no truncated copy behind.
                    if (canCancelAction != null && canCancelAction())
                    {
                        toStream.Close();
                        File.Delete(destPath);
                        return;
                    }
                    // A Read result of 0 marks the end of the source, and each chunk written is
                    // reported with its byte count.
                    int count = fromStream.Read(buff, 0, buff.Length);
                    if (count == 0) break;
                    toStream.Write(buff, 0, count);
                    if (ReferenceEquals(action, null) == false)
                        action(count, fileName, 0);
                }
            }
        }

        /// <summary> 
        /// 复制目录和其中的所有文件
        /// </summary> 
        /// <param name="sourcePath">源文件夹路径</param> 
        /// <param name="destPath">目标文件夹路径</param> 
        /// <param name="action">action(已复制的字节数, 文件名, 减去的字节数)</param>
        /// <param name="canCoverAction">文件存在时的回调,返回true替换文件</param>
        /// <param name="canCancelAction">返回true取消操作</param>
        public void CopyDirectory(string sourcePath, string destPath, Action<long, string, long> action,
            Func<string, bool> canCoverAction = null, Func<bool> canCancelAction = null)
        {
            //如果目标路径不存在,则创建目标路径
            if (!Directory.Exists(destPath))
                Directory.CreateDirectory(destPath);

            //源文件夹
            string[] pathArray = Directory.GetFileSystemEntries(sourcePath);
            // Files and subfolders are copied in entry order, and subfolders recurse with the same
            // callbacks. Cancellation is checked before each entry, so a cancel stops the walk at
            // every level.
            for (int i = 0; i < pathArray.Length; i++)
            {
                if (canCancelAction != null && canCancelAction()) return;
                string path = pathArray[i];

                if (File.Exists(path))
                {
                    //对目标文件进行操作
                    CopyFile(path, destPath + @"\" + new FileInfo(path).Name, action, canCoverAction, canCancelAction);
                }
                else if (Directory.Exists(path))
                {
                    //如果是文件夹的话就递归
                    CopyDirectory(path, destPath + @"\" + new DirectoryInfo(path).Name, action, canCoverAction, canCancelAction);
                }
            }
        }

        /// <summary>
        /// 获取路径大小字节
        /// </summary>
        /// <param name="strPath"></param>
        /// <returns></returns>
        public long GetDirectoryLength(string strPath)
        {
            try
            {
                // The size is the sum of direct file lengths plus the recursive size of each
                // subfolder. Because the catch returns 0 at each level, a failing subfolder counts
                // as 0 while its siblings are still summed.
                DirectoryInfo dir = new DirectoryInfo(strPath);
                long size = dir.GetFiles().Sum(t => t.Length);
                size = dir.GetDirectories().Aggregate(size, (current, di) => current + GetDirectoryLength(di.FullName));
                return size;
            }
            catch (Exception ex)
            {
                FrmShowError.Show(ex);
                return 0;
            }
        }
      
        #endregion
        /// <summary>
        /// 复制文件和目录（生成的复制任务）
        /// </summary>
        /// <param name="pathArray">源文件或目录路径</param>
        /// <param name="destDirectory">目标地址</param>
        /// <param name="isCover">是否全部是覆盖模式</param>
        /// <param name="canCoverAction">根据输入判断是否是覆盖模式的回调</param>
        /// <param name="canCancelAction">根据输入判断是否是取消任务的回调</param>
        /// <returns></returns>
        public Task Copy(string[] pathArray, string destDirectory,
         bool isCover = false, Func<string, bool> canCoverAction = null, Func<bool> canCancelAction = null)
        {
            // The token source is stored in CancelTokenSourceCopy, so other code can cancel this
            // copy. The default cancel callback reads this token.
            var cancelTokenSource = new CancellationTokenSource();
            CancelTokenSourceCopy = cancelTokenSource;
            //获取文件列表一共的大小
            long totalBytes = pathArray.Sum(item => File.Exists(item) ? new FileInfo(item).Length : GetDirectoryLength(item));
            // count is the number of source paths and is passed along
            // with each progress update.
            int count = pathArray.Length;
            //已经复制的大小
            long copyBytes = 0;
            long recordBytes = 0;
            //速度
            double speed = 0;
            //计时器
            Stopwatch watch = new Stopwatch();
            watch.Start();
            //设置刷新间隔
            /*
             * 单位/毫秒
             *如果文件传输的太快，这个数值设置为0则可能抛出事件拥挤，即UI没有反应过来
             */
            int interval = (int)(totalBytes / 1024 / 1024 / 400);
            var action = new Action<long, string, long>((bytes, fileName, subtractBytes) =>
            {
                // Counters are updated inside a UI-thread callback, so copyBytes, totalBytes,
                // speed and the stopwatch are only changed on that thread.
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    copyBytes += bytes;
                    totalBytes -= subtractBytes;
                    if (interval > 0 && Convert.ToInt32(watch.ElapsedMilliseconds) >= interval)
                    {
                        // 优先使用窗体毫秒计算
                        long timeSpanMilliseconds = watch.ElapsedMilliseconds;

                        // Speed is bytes per second since the last publish. For example,
                        // 10,485,760 bytes in 500 ms gives 1000 × 10,485,760 / 500 = 20,971,520.
                        // The division is on longs, so the fraction is dropped before the value is
                        // stored as a double.
                        speed = timeSpanMilliseconds == 0 ? 0 : 1000 * (copyBytes - recordBytes) / timeSpanMilliseconds;
                        recordBytes = copyBytes;

                        // The stopwatch restarts after each publish, so ElapsedMilliseconds
                        // measures only the time since the last update.
                        watch.Restart();

                        // totalBytes has already been reduced by the length of every skipped
                        // destination file, including skips reported between refresh ticks.
                        EventAggregatorInstance.Publish(new object[] { totalBytes, copyBytes, speed, fileName, count }, "CopyProcessDisplayWindow-CopyDynamic");
                    }
                });
            });

            // The default overwrite rule asks once per conflict until the user answers Yes. After
            // that, isCover stays true, and every later existing file is overwritten without
            // asking. A No answer returns false, which skips that file and asks again at the next
            // conflict.
            if (canCoverAction == null)
                canCoverAction = new Func<string, bool>(filePath =>
                {
                    if (!isCover && File.Exists(filePath))
                    {
                        if (AlneDor.Toolkit.MessageBox.Show("发现已存在的文件，是否覆盖所有已经存在的文件？", "系统友情提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                        {

                            isCover = true;
                        }
                    }

                    return isCover;
                });

            if (canCancelAction == null)
                canCancelAction = new Func<bool>(() =>
                {
                    return cancelTokenSource.Token.IsCancellationRequested;
                });

            string name = string.Empty;
            // The returned task lets callers await completion. Each top-level file is copied
            // directly into destDirectory, and each folder is recreated there under its own name.
            return Task.Factory.StartNew(() =>
            {
                //如果目标路径不存在,则创建目标路径
                if (!Directory.Exists(destDirectory))
                    Directory.CreateDirectory(destDirectory);
                //源文件夹
                foreach (var path in pathArray)
                {
                    if (File.Exists(path))
                    {
                        name = new FileInfo(path).Name;
                        CopyFile(path, string.Format(@"{0}\{1}", destDirectory, new FileInfo(path).Name),
                            action, canCoverAction, canCancelAction);
                    }

                    else if (Directory.Exists(path))
                    {
                        name = new DirectoryInfo(path).Name;
                        CopyDirectory(path, string.Format(@"{0}\{1}", destDirectory, new DirectoryInfo(path).Name),
                            action, canCoverAction, canCancelAction);
                    }
                }
            });
        }

        #endregion

    }
}
