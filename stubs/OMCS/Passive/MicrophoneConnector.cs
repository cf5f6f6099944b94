// 代替外部库 OMCS 的麦克风连接器：没有多媒体服务器，BeginConnect 以 ConnectResult.NoServer 结束。
using ESBasic;

namespace OMCS.Passive
{
    /// <summary>
    /// 连接某个成员的麦克风，接收其声音
    /// </summary>
    public class MicrophoneConnector
    {
        public event CbGeneric<ConnectResult> ConnectEnded;

        public event CbGeneric<ConnectorDisconnectedType> Disconnected;

        public event CbGeneric<byte[]> AudioDataReceived;

        public event CbGeneric OwnerOutputChanged;

        public void BeginConnect(string memberID)
        {
            if (ConnectEnded != null)
                ConnectEnded(ConnectResult.NoServer);
        }

        public void Disconnect()
        {
        }
    }
}
