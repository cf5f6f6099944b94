using System;
using System.Windows;
using System.Windows.Input;

namespace OMCS.WPF
{
    /// <summary>
    /// 视频全屏窗口：视频控件把摄像头画面放入 grd1，关闭后取回
    /// </summary>
    public partial class VideoFullScreen : Window
    {
        public VideoFullScreen()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 关闭时先放开 grd1 中的画面，视频控件在 Closed 中把它放回原处
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            grd1.Children.Clear();
            base.OnClosed(e);
        }

        /// <summary>
        /// 双击退出全屏
        /// </summary>
        private void Window_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }
    }
}
