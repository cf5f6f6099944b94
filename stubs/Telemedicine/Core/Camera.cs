// 代替外部库 Telemedicine 的扫码摄像头控件：这里没有摄像头，控件不显示画面，扫码结果为空。
using System.Windows.Controls;

namespace Telemedicine.Core.Voip
{
    /// <summary>
    /// 摄像头扫码控件
    /// </summary>
    public class Camera : UserControl
    {
        public delegate void CloseControl();

        /// <summary>
        /// 扫码模式
        /// </summary>
        public bool IsScanedQRCode { get; set; }

        /// <summary>
        /// 扫码完成或关闭时回调
        /// </summary>
        public CloseControl Close { get; set; }

        /// <summary>
        /// 扫到的内容
        /// </summary>
        public string ScanResult { get; private set; }

        /// <summary>
        /// 从所在面板中移除自己
        /// </summary>
        public void CloseUserControl()
        {
            Panel parent = Parent as Panel;
            if (parent != null)
                parent.Children.Remove(this);
        }
    }
}
