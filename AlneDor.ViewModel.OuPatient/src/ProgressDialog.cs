using System;
using System.Windows;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Toolkit;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 等待框：后台查询期间在界面线程上显示，查询结束关闭
    /// </summary>
    public class ProgressDialog : IDisposable
    {
        private Window _window;

        /// <summary>
        /// 创建并显示等待框
        /// </summary>
        public static ProgressDialog CreateInstance()
        {
            ProgressDialog dialog = new ProgressDialog();
            DispatcherHelper.Invoke(() =>
            {
                dialog._window = new Window
                {
                    Content = new BusyIndicator { IsBusy = true },
                    SizeToContent = SizeToContent.WidthAndHeight,
                    WindowStyle = WindowStyle.None,
                    ResizeMode = ResizeMode.NoResize,
                    ShowInTaskbar = false,
                    Topmost = true,
                    WindowStartupLocation = WindowStartupLocation.CenterScreen
                };
                dialog._window.Show();
            });
            return dialog;
        }

        /// <summary>
        /// 关闭等待框
        /// </summary>
        public void Close()
        {
            Window window = _window;
            _window = null;
            if (window != null)
                DispatcherHelper.Invoke(() => window.Close());
        }

        public void Dispose()
        {
            Close();
        }
    }
}
