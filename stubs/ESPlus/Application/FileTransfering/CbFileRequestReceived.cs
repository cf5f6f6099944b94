// 代替外部库 ESPlus 的文件传输请求回调。
using ESPlus.FileTransceiver;

namespace ESPlus.Application.FileTransfering
{
    /// <summary>
    /// 收到对方的发送文件请求
    /// </summary>
    public delegate void CbFileRequestReceived(string projectID, string senderID, string fileName, ulong totalSize, ResumedProjectItem resumedFileItem, string comment);
}
