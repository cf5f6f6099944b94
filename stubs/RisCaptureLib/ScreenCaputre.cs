// 代替外部库 RisCaptureLib 的截屏工具：这里不截屏，开始截屏即以“取消”结束。
using System;
using System.Windows;
using System.Windows.Media.Imaging;

namespace RisCaptureLib
{
    /// <summary>
    /// 截屏
    /// </summary>
    public class ScreenCaputre
    {
        public event EventHandler<ScreenCaputredEventArgs> ScreenCaputred;

        public event EventHandler<EventArgs> ScreenCaputreCancelled;

        /// <summary>
        /// 开始截屏
        /// </summary>
        public void StartCaputre(int timeOutSeconds, Size? defaultSize)
        {
            if (ScreenCaputreCancelled != null)
                ScreenCaputreCancelled(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// 截到的图片
    /// </summary>
    public class ScreenCaputredEventArgs : EventArgs
    {
        public ScreenCaputredEventArgs(BitmapSource bmp)
        {
            Bmp = bmp;
        }

        public BitmapSource Bmp { get; private set; }
    }
}
