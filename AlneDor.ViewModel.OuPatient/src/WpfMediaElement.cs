using System;
using System.Windows;
using System.Windows.Controls;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 视频播放窗口
    /// </summary>
    public class WpfMediaElement : Window
    {
        private readonly MediaElement _media = new MediaElement { LoadedBehavior = MediaState.Play };

        public WpfMediaElement()
        {
            Title = "视频播放";
            Width = 800;
            Height = 600;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            Content = _media;
            Closed += (s, e) => _media.Close();
        }

        /// <summary>
        /// 载入并播放视频
        /// </summary>
        public void LoadMedia(string path)
        {
            _media.Source = new Uri(path, UriKind.RelativeOrAbsolute);
        }
    }
}
