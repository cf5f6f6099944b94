/*
 * Downloads a remote file in chunks through the common service into a ".td" temporary file beside
 * the target path, resuming from whatever bytes that temporary file already holds. A loop polls
 * the cancel and pause callbacks, requests 10240 bytes from the current offset, appends them and
 * posts progress to the UI thread. On completion the temporary file replaces the target,
 * GetFileList is queued on the UI thread and ClearRecordsForXml runs for this download. On cancel
 * the temporary file and the download item are removed instead. Exceptions go to an error dialog
 * and are not rethrown.
 */
using System;
using System.IO;
using System.Text;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Config;
using Service = AlneDor.Config.Service;
using AlneDor.IServices.Common;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;


namespace AlneDor.ViewModel.OuPatient
{
    public partial class FrmPatientAllInfoViewModel : ViewModelBase
    {
        public void DownloadFile(string Url, string Path, Func<bool> CancelAction, Func<bool> PauseAction, Action<int, long, long> DownloadProgressAction, Action<bool, string> CompleteAction)
        {
            long startPosition = 0;
            int persent = 0;
            long totalSize = 0; long downSize = 0;
            bool isCancel = false;
            Stream ps = null;

            string tempPath = string.Format("{0}.td", Path);
            try
            {
                StringBuilder sb = new StringBuilder();
                // Creates each missing ancestor directory from the backslash-separated path,
                // skipping the last segment; for example "C:\a\b\f.pdf" checks "C:", then "C:\a",
                // then "C:\a\b".
                string[] ss = Path.Split('\\');
                for (int i = 0; i < ss.Length - 1; i++)
                {
                    if (i == 0)
                        sb.Append(ss[i]);
                    else
                        sb.Append(string.Format("\\{0}", ss[i]));
                    if (!Directory.Exists(sb.ToString()))
                    {
                        Directory.CreateDirectory(sb.ToString());
                    }
                }

                byte[] srcBytes = null;
                // The old bytes are read first because File.Create truncates the file; writing
                // them back keeps the partial data, and their length becomes the resume offset.
                if (File.Exists(tempPath))
                {
                    srcBytes = File.ReadAllBytes(tempPath);
                }
                ps = File.Create(tempPath);
                if (srcBytes != null)
                {
                    ps.Write(srcBytes, 0, srcBytes.Length);
                    ps.Flush();
                    startPosition = srcBytes.Length;
                }

                ICommonServices cmbsync = Service.CommonServices.Instance;
                while (true)
                {
                    if (CancelAction != null)
                        isCancel = CancelAction.Invoke();
                    if (isCancel)
                    {
                        if (CompleteAction != null)
                        {
                            // The callback gets true and the temporary path before cleanup, and
                            // the cleanup below runs only when CompleteAction is non-null.
                            CompleteAction.Invoke(isCancel, tempPath);

                            #region 释放资源活临时文件
                            if (ps != null)
                                ps.Close();
                            if (File.Exists(tempPath))
                                File.Delete(tempPath);
                            DispatcherHelper.CheckBeginInvokeOnUI(delegate
                            {
                                FileInfo file = new FileInfo(Url);
                                DeleteDownloadItem(file.DirectoryName, file.Name);
                            });
                            ClearRecordsForXml(this.CurrentPatient.PatId, Url, Path);
                            #endregion
                        }
                        break;
                    }
                    if (PauseAction != null)
                    {
                        if (PauseAction.Invoke())
                        {
                            // While paused the loop spins with no sleep, re-checking cancel on
                            // each pass.
                            continue;
                        }
                    }

                    ReturnDownloadResponse ret = cmbsync.DownFileToStream(Url, startPosition, 10240);
                    // A null response retries the same offset at once.
                    if (ret == null)
                    { continue; }

                    if (ret != null && ret.IsComplete)
                    {
                        #region 释放资源活正式文件
                        if (ps != null)
                            ps.Close();
                        // File.Move throws if the destination exists, so any earlier file at Path
                        // is deleted first.
                        if (File.Exists(Path))
                            File.Delete(Path);
                        File.Move(tempPath, Path);
                        if (CompleteAction != null)
                            CompleteAction.Invoke(isCancel, Path);
                        DispatcherHelper.CheckBeginInvokeOnUI(delegate
                        {
                            GetFileList(this.CurrentPatient.PatId, this.CurrentPatient.PatientName);
                        });
                        ClearRecordsForXml(this.CurrentPatient.PatId, Url, Path);
                        #endregion
                        break;
                    }

                    ps.Write(ret.ReadBuffer, 0, ret.ReadNumber);
                    ps.Flush();

                    // The next offset comes from the server-reported BytesReceived, not from a
                    // local count of written bytes.
                    startPosition = ret.BytesReceived;

                    System.Threading.Thread.Sleep(30);

                    // Progress is only updated when the total is known and the offset has not
                    // passed it; for example 5120 of 20480 bytes gives 25 percent, and otherwise
                    // the previous values are reported again.
                    if (ret.TotalBytesToReceive > 0 && startPosition <= ret.TotalBytesToReceive)
                    {
                        persent = Convert.ToInt32(startPosition * 100 / ret.TotalBytesToReceive);
                        totalSize = ret.TotalBytesToReceive;
                        downSize = ret.BytesReceived;
                    }

                    if (DownloadProgressAction != null)
                        DispatcherHelper.CheckBeginInvokeOnUI<int, long, long>((p, t, b) => { DownloadProgressAction.Invoke(p, t, b); }, persent, totalSize, downSize);
                }
            }
            catch (Exception ex)
            {
                FrmShowError.Show(ex, "下载文件出错！", "系统友情提示");

            }
            finally
            {
                // On the completion path the stream was already closed; closing a FileStream a
                // second time has no effect.
                if (ps != null)
                    ps.Close();
            }
        }
    }
}
