// 代替外部库 OMCS 的多媒体管理器：这里没有多媒体服务器和设备，管理器只保存设置。
using System;
using System.Drawing;
using OMCS.Passive.MultiChat;

namespace OMCS.Passive
{
    /// <summary>
    /// 多媒体管理器：摄像头、麦克风、扬声器、桌面的设置与聊天组入口
    /// </summary>
    public interface IMultimediaManager : IDisposable
    {
        Size CameraVideoSize { get; set; }

        bool AutoAdjustCameraEncodeQuality { get; set; }

        ChannelMode ChannelMode { get; set; }

        bool SecurityLogEnabled { get; set; }

        int CameraDeviceIndex { get; set; }

        int MicrophoneDeviceIndex { get; set; }

        int SpeakerIndex { get; set; }

        int DesktopEncodeQuality { get; set; }

        /// <summary>
        /// 连接多媒体服务器
        /// </summary>
        void Initialize(string userID, string password, string serverIP, int serverPort);

        IChatGroupEntrance ChatGroupEntrance { get; }
    }

    /// <summary>
    /// 通道模式
    /// </summary>
    public enum ChannelMode
    {
        Sender,
        HighSpeed
    }

    /// <summary>
    /// 多媒体管理器工厂
    /// </summary>
    public static class MultimediaManagerFactory
    {
        private static MultimediaManager _instance;

        /// <summary>
        /// 取唯一的管理器
        /// </summary>
        public static IMultimediaManager GetSingleton()
        {
            if (_instance == null)
                _instance = new MultimediaManager();
            return _instance;
        }
    }

    /// <summary>
    /// 未连接服务器的管理器：保存设置，聊天组里只有自己
    /// </summary>
    internal class MultimediaManager : IMultimediaManager, IChatGroupEntrance
    {
        private string _userID = string.Empty;

        public Size CameraVideoSize { get; set; }

        public bool AutoAdjustCameraEncodeQuality { get; set; }

        public ChannelMode ChannelMode { get; set; }

        public bool SecurityLogEnabled { get; set; }

        public int CameraDeviceIndex { get; set; }

        public int MicrophoneDeviceIndex { get; set; }

        public int SpeakerIndex { get; set; }

        public int DesktopEncodeQuality { get; set; }

        /// <summary>
        /// 记下用户；没有服务器可连
        /// </summary>
        public void Initialize(string userID, string password, string serverIP, int serverPort)
        {
            _userID = userID;
        }

        public IChatGroupEntrance ChatGroupEntrance { get { return this; } }

        public IChatGroup Join(OMCS.Contracts.ChatType chatType, string groupID)
        {
            return new ChatGroup(groupID, new ChatUnit(_userID));
        }

        public void Exit(OMCS.Contracts.ChatType chatType, string groupID)
        {
        }

        public void Dispose()
        {
        }
    }
}
