// 代替外部库 Oraycn.MCapture 的采集器：这里没有麦克风和屏幕采集，采集器启动后不产生任何数据。
using System;
using System.Drawing;
using ESBasic;

namespace Oraycn.MCapture
{
    /// <summary>
    /// 采集器
    /// </summary>
    public interface ICapturer : IDisposable
    {
        void Start();

        void Stop();

        /// <summary>
        /// 采集出错
        /// </summary>
        event CbGeneric<Exception> CaptureError;
    }

    /// <summary>
    /// 麦克风采集器
    /// </summary>
    public interface IMicrophoneCapturer : ICapturer
    {
        event CbGeneric<byte[]> AudioCaptured;
    }

    /// <summary>
    /// 桌面采集器
    /// </summary>
    public interface IDesktopCapturer : ICapturer
    {
        event CbGeneric<Bitmap> ImageCaptured;
    }

    /// <summary>
    /// 采集器工厂
    /// </summary>
    public static class CapturerFactory
    {
        public static IMicrophoneCapturer CreateMicrophoneCapturer(int deviceIndex)
        {
            return new Capturer();
        }

        public static IDesktopCapturer CreateDesktopCapturer(int frameRate, bool showMouseCursor)
        {
            return new Capturer();
        }
    }

    /// <summary>
    /// 不产生数据的采集器
    /// </summary>
    internal class Capturer : IMicrophoneCapturer, IDesktopCapturer
    {
        public event CbGeneric<Exception> CaptureError;

        public event CbGeneric<byte[]> AudioCaptured;

        public event CbGeneric<Bitmap> ImageCaptured;

        public void Start()
        {
        }

        public void Stop()
        {
        }

        public void Dispose()
        {
        }
    }
}
