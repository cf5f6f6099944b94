/*
 * Shows a window that uploads one local file to an FTP server and reports its progress and
 * outcome. Each constructor builds the helper from the global FTP settings and wires the helper's
 * progress and completion events to the handlers that update the bar and text blocks. The upload
 * itself starts only when the window loads. The target folder is built from PatID, and a nonzero
 * Mzregid adds a second upload into a subfolder named by it.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Net.Ftp;
using System.Net;
using AlneDor.Client.Base.BaseForm;

namespace AlneDor.Client.Base
{
    /// <summary>
    /// FrmUpLoad.xaml 的交互逻辑
    /// </summary>
    public partial class FrmUpLoad : Window
    {
        private FTPHelper ftpHelper = null;

        public FrmUpLoad(string localFile, string localFileName, int patID)
        {
            InitializeComponent();
            // The address must parse as an absolute URI, or the Uri constructor throws before the
            // window is ready.
            ftpHelper = new FTPHelper(new Uri(Config.Global.FtpAddress), Config.Global.FtpUser, Config.Global.FtpPWD);
            ftpHelper.UploadProgressChanged += new FTPHelper.De_UploadProgressChanged(ftpHelper_UploadProgressChanged);
            ftpHelper.UploadFileCompleted += new FTPHelper.De_UploadFileCompleted(ftpHelper_UploadFileCompleted);
            LocalFile = localFile;
            LocalFileName = localFileName;
            PatID = patID;
            tbFileName.Text = LocalFileName;
        }

        /// <summary>
        /// Same as the first constructor but also stores Mzregid; the first one leaves it at 0, so
        /// Window_Loaded takes the single-upload branch.
        /// </summary>
        public FrmUpLoad(string localFile, string localFileName, int patID,int mzregid)
        {
            InitializeComponent();
            ftpHelper = new FTPHelper(new Uri(Config.Global.FtpAddress), Config.Global.FtpUser, Config.Global.FtpPWD);
            ftpHelper.UploadProgressChanged += new FTPHelper.De_UploadProgressChanged(ftpHelper_UploadProgressChanged);
            ftpHelper.UploadFileCompleted += new FTPHelper.De_UploadFileCompleted(ftpHelper_UploadFileCompleted);
            LocalFile = localFile;
            LocalFileName = localFileName;
            PatID = patID;
            Mzregid = mzregid;
            tbFileName.Text = LocalFileName;
        }

        public string LocalFile { get; set; }
        public string LocalFileName { get; set; }
        public int PatID { get; set; }
        public int Mzregid { get; set; }

        /// <summary>
        /// 上传进度改变
        /// </summary>
        public void ftpHelper_UploadProgressChanged(object sender, UploadProgressChangedEventArgs e)
        {
            //进度条
            ProgressBar.Maximum = 100;
            ProgressBar.Value = e.ProgressPercentage;
            tbProgressBar.Text = e.ProgressPercentage.ToString() + "%";
            // Integer division truncates to whole mebibytes, so 5,000,000 bytes shows as 4M and
            // any file under 1,048,576 bytes shows as 0M.
            tbTotalSize.Text = string.Format("文件总大小：{0}M，已经上传： {1}M。", e.TotalBytesToSend / 1024 / 1024, e.BytesSent / 1024 / 1024);
        }

        /// <summary>
        /// 上传文件完成
        /// </summary>
        public void ftpHelper_UploadFileCompleted(object sender, UploadFileCompletedEventArgs e)
        {
            try
            {
                if (e.Error == null)
                {
                    //提示上传成功
                    tbResult.Text = "文件上传成功！";
                }
                else
                {
                    // A non-null Error means the transfer failed; the text is set first, then the
                    // error window is opened.
                    tbResult.Text = "上传文件出错，请重试！";
                    FrmShowError.Show(e.Error);
                }
            }
            catch
            {
                // Any exception raised in the block above, including one from FrmShowError.Show,
                // ends here and replaces the result text with this message.
                tbResult.Text = "无法连接到服务器，或者用户登陆失败！";
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // If the window was opened with ShowDialog, setting this closes it and makes
            // ShowDialog return false.
            DialogResult = false;
            ftpHelper = null;
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove only works while the left button is down, so other buttons are ignored
            // here.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // With PatID 12 and Mzregid 0 the file goes only to PatientFile/12/ReportFile/; with
            // Mzregid 7 it goes there and also to PatientFile/12/ReportFile/7/. Both calls use the
            // same helper, so both feed the same progress and completion handlers.
            if (Mzregid == 0)
            {
                ftpHelper.UploadFileAsync(LocalFile, string.Format("PatientFile/{0}/ReportFile/", PatID.ToString()), LocalFileName, true);
            }
            else
            {
                ftpHelper.UploadFileAsync(LocalFile, string.Format("PatientFile/{0}/ReportFile/", PatID.ToString()), LocalFileName, true);
                ftpHelper.UploadFileAsync(LocalFile, string.Format("PatientFile/{0}/ReportFile/{1}/", PatID.ToString(), Mzregid.ToString()), LocalFileName, true);
            }
        }
    }
}
