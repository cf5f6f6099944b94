using System;
using System.ComponentModel;

namespace AlneDor.Toolkit
{
    /// <summary>
    /// 一个下载任务：把服务器文件 DownloadFilePath 下载到本地 Name。
    /// 下载由构造时传入的下载方法完成，成功后调用完成回调；地址与本地路径都相同的下载项视为相等。
    /// 状态 DownloadStatus：0 等待中，1 下载中，2 已完成，3 未完成（失败或取消）
    /// </summary>
    public class DownloadItem : INotifyPropertyChanged
    {
        private readonly Action<string, string, Func<bool>, Func<bool>, Action<int, long, long>, Action<bool, string>> _downloadTask;
        private readonly Action _completeAction;
        private int _downloadStatus;
        private string _downloadStatusDescription;
        private int _progress;

        /// <summary>
        /// 只用于显示的下载项
        /// </summary>
        public DownloadItem()
        {
        }

        /// <summary>
        /// 创建下载项
        /// </summary>
        /// <param name="downloadFilePath">服务器文件地址</param>
        /// <param name="name">本地文件路径</param>
        /// <param name="downloadTask">下载方法：地址、路径、是否取消、是否暂停、进度（百分比、已下载、总字节）、结束（是否成功、消息）</param>
        /// <param name="completeAction">下载成功后的回调</param>
        public DownloadItem(string downloadFilePath, string name,
            Action<string, string, Func<bool>, Func<bool>, Action<int, long, long>, Action<bool, string>> downloadTask, Action completeAction)
        {
            DownloadFilePath = downloadFilePath;
            Name = name;
            _downloadTask = downloadTask;
            _completeAction = completeAction;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 服务器文件地址
        /// </summary>
        public string DownloadFilePath { get; set; }

        /// <summary>
        /// 服务器文件地址（同 DownloadFilePath）
        /// </summary>
        public string URL
        {
            get { return DownloadFilePath; }
        }

        /// <summary>
        /// 本地文件路径
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 下载状态
        /// </summary>
        public int DownloadStatus
        {
            get { return _downloadStatus; }
            set { _downloadStatus = value; OnPropertyChanged("DownloadStatus"); }
        }

        /// <summary>
        /// 下载状态说明
        /// </summary>
        public string DownloadStatusDescription
        {
            get { return _downloadStatusDescription; }
            set { _downloadStatusDescription = value; OnPropertyChanged("DownloadStatusDescription"); }
        }

        /// <summary>
        /// 下载进度（百分比）
        /// </summary>
        public int Progress
        {
            get { return _progress; }
            private set { _progress = value; OnPropertyChanged("Progress"); }
        }

        /// <summary>
        /// 是否正在下载
        /// </summary>
        public bool IsDownloading
        {
            get { return DownloadStatus == 1; }
        }

        /// <summary>
        /// 是否已下载完成
        /// </summary>
        public bool IsComplete
        {
            get { return DownloadStatus == 2; }
        }

        /// <summary>
        /// 是否未完成就结束了（失败或取消）
        /// </summary>
        public bool IsCanceled
        {
            get { return DownloadStatus == 3; }
        }

        /// <summary>
        /// 开始下载
        /// </summary>
        public void Start()
        {
            if (_downloadTask == null || IsDownloading)
                return;
            SetStatus(1, "下载中");
            _downloadTask(DownloadFilePath, Name, () => false, () => false,
                (percent, received, total) => Progress = percent,
                (isCompleted, message) =>
                {
                    if (!isCompleted)
                    {
                        SetStatus(3, message);
                        return;
                    }
                    SetStatus(2, "已完成");
                    if (_completeAction != null)
                        _completeAction();
                });
        }

        /// <summary>
        /// 继续未完成的下载
        /// </summary>
        public void GoOnStart()
        {
            Start();
        }

        public override bool Equals(object obj)
        {
            DownloadItem other = obj as DownloadItem;
            return other != null && other.DownloadFilePath == DownloadFilePath && other.Name == Name;
        }

        public override int GetHashCode()
        {
            return (DownloadFilePath ?? string.Empty).GetHashCode() ^ (Name ?? string.Empty).GetHashCode();
        }

        public static bool operator ==(DownloadItem left, DownloadItem right)
        {
            return ReferenceEquals(left, right) || (!ReferenceEquals(left, null) && left.Equals(right));
        }

        public static bool operator !=(DownloadItem left, DownloadItem right)
        {
            return !(left == right);
        }

        private void SetStatus(int status, string description)
        {
            DownloadStatus = status;
            DownloadStatusDescription = description;
            OnPropertyChanged("IsDownloading");
        }

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
