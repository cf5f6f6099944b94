// 代替外部库 OMCS 的 WPF 连接器（摄像头、桌面、白板）：没有多媒体服务器，连接以 ConnectResult.NoServer 结束，不显示画面。
using System.Drawing;
using System.Windows.Controls;
using ESBasic;
using OMCS.Passive;

namespace OMCS.WPF
{
    /// <summary>
    /// 显示某个成员的摄像头画面
    /// </summary>
    public class CameraConnector : UserControl
    {
        public event CbGeneric<ConnectResult> ConnectEnded;

        public event CbGeneric<ConnectorDisconnectedType> Disconnected;

        /// <summary>
        /// 视频尺寸：未连接时为空
        /// </summary>
        public System.Drawing.Size VideoSize { get; private set; }

        public void BeginConnect(string memberID)
        {
            if (ConnectEnded != null)
                ConnectEnded(ConnectResult.NoServer);
        }

        /// <summary>
        /// 当前画面：未连接时为 null
        /// </summary>
        public Bitmap GetCurrentImage()
        {
            return null;
        }

        public void Disconnect()
        {
        }
    }

    /// <summary>
    /// 显示某个成员的桌面
    /// </summary>
    public class DesktopConnector : UserControl
    {
        public bool Connected { get; private set; }

        public void BeginConnect(string memberID)
        {
        }

        public void Disconnect()
        {
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// 某个成员的电子白板
    /// </summary>
    public class WhiteBoardConnector : UserControl
    {
        /// <summary>
        /// 只看不写
        /// </summary>
        public bool WatchingOnly { get; set; }

        public void BeginConnect(string memberID)
        {
        }

        public void Disconnect()
        {
        }
    }
}
