using System.Media;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 录音播放
    /// </summary>
    public class AudioPlayer
    {
        /// <summary>
        /// 播放 wav 文件
        /// </summary>
        public void Player(string path)
        {
            new SoundPlayer(path).Play();
        }
    }
}
