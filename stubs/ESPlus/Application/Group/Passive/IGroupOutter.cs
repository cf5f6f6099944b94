// 代替外部库 ESPlus 的群组消息通道。
using ESBasic;

namespace ESPlus.Application.Group.Passive
{
    /// <summary>
    /// 群组广播和组友上下线通知
    /// </summary>
    public interface IGroupOutter
    {
        event CbGeneric<string> GroupmateConnected;

        event CbGeneric<string> GroupmateOffline;

        /// <summary>
        /// 收到广播：广播者ID、群组ID、广播类型、内容
        /// </summary>
        event CbGeneric<string, string, int, byte[]> BroadcastReceived;

        void Broadcast(string groupID, int broadcastType, byte[] broadcastContent);

        void Broadcast(string groupID, int broadcastType, byte[] broadcastContent, ESFramework.ActionTypeOnChannelIsBusy action);
    }
}
