using System;

namespace WebBridgeEndpoint
{
    /// <summary>
    /// 桥的远程事件（表 RemoteEvent）
    /// </summary>
    [Serializable]
    public class RemoteEventEntity
    {
        public string EventEntityKey { get; set; }
    }

    /// <summary>
    /// 远程事件的监听者（表 RemoteEventListen）
    /// </summary>
    [Serializable]
    public class RemoteEventListenEntity
    {
        public string EventListenKey { get; set; }
    }
}
