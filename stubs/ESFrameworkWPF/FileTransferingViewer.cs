// 代替外部库 ESFrameworkWPF 的文件传输进度控件：这里没有消息服务器，传输不会开始，控件不显示进度、不触发事件。
using System.Windows.Controls;
using ESBasic;
using ESPlus.Application.FileTransfering.Passive;
using ESPlus.FileTransceiver;

namespace ESFrameworkWPF
{
    /// <summary>
    /// 显示文件传输进度
    /// </summary>
    public class FileTransferingViewer : UserControl
    {
        /// <summary>
        /// 传输开始（项目名称，是否为发送方）
        /// </summary>
        public event CbGeneric<string, bool> FileTransStarted;

        /// <summary>
        /// 续传开始
        /// </summary>
        public event CbGeneric<string, bool> FileResumedTransStarted;

        /// <summary>
        /// 传输中断
        /// </summary>
        public event CbGeneric<string, bool, FileTransDisrupttedType> FileTransDisruptted;

        /// <summary>
        /// 传输完成（项目名称，是否为发送方，备注，是否为续传）
        /// </summary>
        public event CbGeneric<string, bool, string, bool> FileTransCompleted;

        /// <summary>
        /// 全部传输结束
        /// </summary>
        public event CbSimple AllTaskFinished;

        /// <summary>
        /// 是否还有传输在进行
        /// </summary>
        public bool IsFileTransfering
        {
            get { return false; }
        }

        /// <summary>
        /// 显示这个文件通道的传输
        /// </summary>
        public void Initialize(IFileOutter fileOutter)
        {
        }
    }
}
