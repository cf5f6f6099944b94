using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using AlneDor.Config;
using AlneDor.Model.Parameter;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// FTP 文件服务器（地址、用户、密码取自 Global）：文件列表与下载
    /// </summary>
    public static class FTP
    {
        private static FtpWebRequest Create(string url, string method)
        {
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(url);
            request.Method = method;
            request.Credentials = new NetworkCredential(Global.FtpUser, Global.FtpPWD);
            return request;
        }

        private static string ToUrl(string path)
        {
            return path.StartsWith("ftp://", StringComparison.OrdinalIgnoreCase) ? path : Global.FtpAddress.TrimEnd('/') + "/" + path.TrimStart('/');
        }

        /// <summary>
        /// 服务器目录下的文件（名称、大小、修改时间）；目录不存在时为空
        /// </summary>
        public static List<FileInfoEx> GetFtpFileList(string directory)
        {
            List<FileInfoEx> list = new List<FileInfoEx>();
            string url = ToUrl(directory).TrimEnd('/') + "/";
            List<string> names = new List<string>();
            try
            {
                using (WebResponse response = Create(url, WebRequestMethods.Ftp.ListDirectory).GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                        if (line.Trim() != string.Empty)
                            names.Add(Path.GetFileName(line.Trim()));
                }
            }
            catch (WebException)
            {
                return list;
            }
            foreach (string name in names)
            {
                long length;
                using (FtpWebResponse response = (FtpWebResponse)Create(url + name, WebRequestMethods.Ftp.GetFileSize).GetResponse())
                    length = response.ContentLength;
                DateTime time;
                using (FtpWebResponse response = (FtpWebResponse)Create(url + name, WebRequestMethods.Ftp.GetDateTimestamp).GetResponse())
                    time = response.LastModified;
                list.Add(new FileInfoEx { Name = name, Length = length, CreationTime = time, LastWriteTime = time, DirectoryName = directory });
            }
            return list;
        }

        /// <summary>
        /// 下载文件到本地路径：可取消、暂停，报告进度（百分比、已下载、总字节），结束时报告是否成功与消息
        /// </summary>
        public static void FtpDownloadRc(string url, string path, Func<bool> cancelAction, Func<bool> pauseAction, Action<int, long, long> progressAction, Action<bool, string> completeAction)
        {
            string tempPath = path + ".tmp";
            try
            {
                url = ToUrl(url);
                long total;
                using (FtpWebResponse response = (FtpWebResponse)Create(url, WebRequestMethods.Ftp.GetFileSize).GetResponse())
                    total = response.ContentLength;
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                using (WebResponse response = Create(url, WebRequestMethods.Ftp.DownloadFile).GetResponse())
                using (Stream input = response.GetResponseStream())
                using (FileStream output = File.Create(tempPath))
                {
                    byte[] buffer = new byte[10240];
                    long received = 0;
                    int read;
                    while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        if (cancelAction != null && cancelAction())
                        {
                            output.Close();
                            File.Delete(tempPath);
                            completeAction(false, "已取消");
                            return;
                        }
                        while (pauseAction != null && pauseAction())
                            System.Threading.Thread.Sleep(100);
                        output.Write(buffer, 0, read);
                        received += read;
                        if (progressAction != null && total > 0)
                            progressAction((int)(received * 100 / total), received, total);
                    }
                }
                if (File.Exists(path))
                    File.Delete(path);
                File.Move(tempPath, path);
                completeAction(true, string.Empty);
            }
            catch (Exception ex)
            {
                if (File.Exists(tempPath))
                    File.Delete(tempPath);
                completeAction(false, ex.Message);
            }
        }
    }
}
