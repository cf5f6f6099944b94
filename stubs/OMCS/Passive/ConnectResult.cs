// 代替外部库 OMCS 的连接结果与断开原因。
namespace OMCS.Passive
{
    /// <summary>
    /// 连接设备（摄像头、麦克风、桌面、白板）的结果
    /// </summary>
    public enum ConnectResult
    {
        Succeed,

        /// <summary>
        /// 没有多媒体服务器，连接不到对方的设备
        /// </summary>
        NoServer
    }

    /// <summary>
    /// 连接断开的原因
    /// </summary>
    public enum ConnectorDisconnectedType
    {
        TrialTimeout
    }
}
