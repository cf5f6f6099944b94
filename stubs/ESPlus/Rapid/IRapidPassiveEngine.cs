// 代替外部库 ESPlus 的客户端消息引擎接口。
using ESBasic;
using ESPlus.Application.Basic;
using ESPlus.Application.CustomizeInfo;
using ESPlus.Application.CustomizeInfo.Passive;
using ESPlus.Application.FileTransfering.Passive;
using ESPlus.Application.Group.Passive;

namespace ESPlus.Rapid
{
    /// <summary>
    /// 客户端（被动）消息引擎
    /// </summary>
    public interface IRapidPassiveEngine
    {
        /// <summary>
        /// 登录消息服务器；结果在返回值的 LogonResult 中
        /// </summary>
        LogonResponse Initialize(string userID, string logonPassword, string serverIP, int serverPort, ICustomizeHandler customizeHandler);

        IBasicOutter BasicOutter { get; }

        ICustomizeOutter CustomizeOutter { get; }

        IGroupOutter GroupOutter { get; }

        IFileOutter FileOutter { get; }

        /// <summary>
        /// 与服务器的连接断开
        /// </summary>
        event CbGeneric ConnectionInterrupted;

        /// <summary>
        /// 开始重连
        /// </summary>
        event CbGeneric ConnectionRebuildStart;

        /// <summary>
        /// 重连后重新登录完成
        /// </summary>
        event CbGeneric<LogonResponse> RelogonCompleted;
    }
}
