// 代替外部库 ESPlus 的文件传输基础类型。
using ESPlus.Application.FileTransfering;

namespace ESPlus.FileTransceiver
{
    /// <summary>
    /// 文件传输控制
    /// </summary>
    public interface IBaseFileController
    {
        /// <summary>
        /// 收到对方的发送文件请求
        /// </summary>
        event CbFileRequestReceived FileRequestReceived;
    }

    /// <summary>
    /// 发送文件的参数：分块大小和发送间隔
    /// </summary>
    public class SendingFileParas
    {
        private readonly int _sendingBlockSize;
        private readonly int _sendingSpanInMSecs;

        public SendingFileParas(int sendingBlockSize, int sendingSpanInMSecs)
        {
            _sendingBlockSize = sendingBlockSize;
            _sendingSpanInMSecs = sendingSpanInMSecs;
        }
    }

    /// <summary>
    /// 可续传的传输项目
    /// </summary>
    public class ResumedProjectItem
    {
    }

    /// <summary>
    /// 文件传输中断的原因
    /// </summary>
    public enum FileTransDisrupttedType
    {
    }
}
