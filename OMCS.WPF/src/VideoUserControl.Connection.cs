namespace OMCS.WPF
{
    /// <summary>
    /// 视频控件的连接状态：Init 连上某成员之后、Disconnect 之前为已连接
    /// </summary>
    public partial class VideoUserControl
    {
        /// <summary>
        /// 是否连着某成员的摄像头与麦克风
        /// </summary>
        public bool IsConnected
        {
            get { return !string.IsNullOrEmpty(MemberID); }
        }

        /// <summary>
        /// 断开摄像头与麦克风，不再对应任何成员
        /// </summary>
        public void Disconnect()
        {
            this.cameraConnector1.Disconnect();
            this.microphoneConnector1.Disconnect();
            this.MemberID = null;
        }
    }
}
