// 代替外部库 ESPlus 的文件传输通道。
using ESPlus.FileTransceiver;

namespace ESPlus.Application.FileTransfering.Passive
{
    /// <summary>
    /// 发送、接收和拒收文件
    /// </summary>
    public interface IFileOutter : IBaseFileController
    {
        void BeginSendFile(string accepterID, string filePath, string comment, SendingFileParas paras, out string projectID);

        void BeginReceiveFile(string projectID, string savePath);

        void RejectFile(string projectID);
    }
}
