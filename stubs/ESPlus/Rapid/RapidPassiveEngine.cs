// 代替外部库 ESPlus 的客户端消息引擎：不连接任何服务器。登录返回 LogonResult.Failed 并说明原因；
// 发送的消息无人接收，查询得到 null，文件传输不开始，连接事件从不触发。
using System;
using ESBasic;
using ESPlus.Application.Basic;
using ESPlus.Application.CustomizeInfo;
using ESPlus.Application.CustomizeInfo.Passive;
using ESPlus.Application.FileTransfering;
using ESPlus.Application.FileTransfering.Passive;
using ESPlus.Application.Group.Passive;
using ESPlus.FileTransceiver;

namespace ESPlus.Rapid
{
    /// <summary>
    /// 未连接服务器的消息引擎
    /// </summary>
    internal class RapidPassiveEngine : IRapidPassiveEngine
    {
        private readonly Outter _outter = new Outter();

        /// <summary>
        /// 没有可连接的消息服务器，登录失败
        /// </summary>
        public LogonResponse Initialize(string userID, string logonPassword, string serverIP, int serverPort, ICustomizeHandler customizeHandler)
        {
            return new LogonResponse(LogonResult.Failed);
        }

        public IBasicOutter BasicOutter { get { return _outter; } }

        public ICustomizeOutter CustomizeOutter { get { return _outter; } }

        public IGroupOutter GroupOutter { get { return _outter; } }

        public IFileOutter FileOutter { get { return _outter; } }

        public event CbGeneric ConnectionInterrupted;

        public event CbGeneric ConnectionRebuildStart;

        public event CbGeneric<LogonResponse> RelogonCompleted;

        /// <summary>
        /// 各类消息的发送者：没有服务器，消息无人接收
        /// </summary>
        private class Outter : IBasicOutter, ICustomizeOutter, IGroupOutter, IFileOutter
        {
            public event CbGeneric BeingPushedOut;

            public event CbGeneric<string> GroupmateConnected;

            public event CbGeneric<string> GroupmateOffline;

            public event CbGeneric<string, string, int, byte[]> BroadcastReceived;

            public event CbFileRequestReceived FileRequestReceived;

            public void Send(string targetUserID, int informationType, byte[] info)
            {
            }

            public void Send(int informationType, byte[] info)
            {
            }

            /// <summary>
            /// 没有服务器应答，返回 null
            /// </summary>
            public byte[] Query(int informationType, byte[] info)
            {
                return null;
            }

            public void Broadcast(string groupID, int broadcastType, byte[] broadcastContent)
            {
            }

            public void Broadcast(string groupID, int broadcastType, byte[] broadcastContent, ESFramework.ActionTypeOnChannelIsBusy action)
            {
            }

            /// <summary>
            /// 登记发送请求；没有服务器，传输不会开始
            /// </summary>
            public void BeginSendFile(string accepterID, string filePath, string comment, SendingFileParas paras, out string projectID)
            {
                projectID = Guid.NewGuid().ToString("N");
            }

            public void BeginReceiveFile(string projectID, string savePath)
            {
            }

            public void RejectFile(string projectID)
            {
            }
        }
    }
}
