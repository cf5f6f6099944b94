// 代替外部 FTP 帮助库 System.Net.Ftp 的 FTPHelper：查找、删除、异步上传服务器文件，实际工作交给框架的 FtpWebRequest 和 WebClient。
using System.IO;

namespace System.Net.Ftp
{
    /// <summary>
    /// FTP 服务器文件操作；路径均相对于构造时给出的服务器地址
    /// </summary>
    public class FTPHelper
    {
        public delegate void De_UploadProgressChanged(object sender, UploadProgressChangedEventArgs e);

        public delegate void De_UploadFileCompleted(object sender, UploadFileCompletedEventArgs e);

        private readonly Uri _serverUri;
        private readonly NetworkCredential _credential;

        public FTPHelper(Uri serverUri, string userName, string password)
        {
            _serverUri = serverUri;
            _credential = new NetworkCredential(userName, password);
        }

        /// <summary>
        /// 上传进度改变
        /// </summary>
        public event De_UploadProgressChanged UploadProgressChanged;

        /// <summary>
        /// 上传结束（成功或出错）
        /// </summary>
        public event De_UploadFileCompleted UploadFileCompleted;

        /// <summary>
        /// 服务器目录下是否有该文件；连不上服务器时为 false
        /// </summary>
        public bool FtpFileExist(string remoteDirectory, string fileName)
        {
            try
            {
                FtpWebRequest request = CreateRequest(remoteDirectory, WebRequestMethods.Ftp.ListDirectory);
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (Path.GetFileName(line.Trim()) == fileName) return true;
                    }
                }
                return false;
            }
            catch (WebException)
            {
                return false;
            }
        }

        /// <summary>
        /// 删除服务器文件
        /// </summary>
        public void DeleteFile(string remoteDirectory, string fileName)
        {
            FtpWebRequest request = CreateRequest(Combine(remoteDirectory, fileName), WebRequestMethods.Ftp.DeleteFile);
            request.GetResponse().Close();
        }

        /// <summary>
        /// 异步上传本地文件到服务器目录（目录不存在时先逐级建立），进度与结果由事件通知
        /// </summary>
        public void UploadFileAsync(string localFile, string remoteDirectory, string remoteFileName, bool overwrite)
        {
            MakeDirectories(remoteDirectory);
            WebClient client = new WebClient();
            client.Credentials = _credential;
            client.UploadProgressChanged += (s, e) =>
            {
                if (UploadProgressChanged != null) UploadProgressChanged(this, e);
            };
            client.UploadFileCompleted += (s, e) =>
            {
                client.Dispose();
                if (UploadFileCompleted != null) UploadFileCompleted(this, e);
            };
            client.UploadFileAsync(new Uri(_serverUri, Combine(remoteDirectory, remoteFileName)), localFile);
        }

        private void MakeDirectories(string remoteDirectory)
        {
            string path = string.Empty;
            foreach (string part in remoteDirectory.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                path = Combine(path, part);
                try
                {
                    CreateRequest(path, WebRequestMethods.Ftp.MakeDirectory).GetResponse().Close();
                }
                catch (WebException)
                {
                    // 目录已存在
                }
            }
        }

        private FtpWebRequest CreateRequest(string remotePath, string method)
        {
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(new Uri(_serverUri, remotePath));
            request.Credentials = _credential;
            request.Method = method;
            return request;
        }

        private static string Combine(string directory, string name)
        {
            return directory.Length == 0 || directory.EndsWith("/") ? directory + name : directory + "/" + name;
        }
    }
}
