// 代替外部库 Oraycn.MFile 的音视频文件生成器：这里没有编码器，收下的帧被丢弃，不生成文件。
using System.Drawing;

namespace Oraycn.MFile
{
    /// <summary>
    /// 视频编码
    /// </summary>
    public enum VideoCodecType
    {
        H264
    }

    /// <summary>
    /// 音频编码
    /// </summary>
    public enum AudioCodecType
    {
        G726,
        AAC
    }

    /// <summary>
    /// 录制的内容
    /// </summary>
    public enum RecordMode
    {
        AudioAndVideo
    }

    /// <summary>
    /// 视频文件生成器
    /// </summary>
    public class VideoFileMaker
    {
        /// <summary>
        /// 加入视频帧后自动释放该帧
        /// </summary>
        public bool AutoDisposeVideoFrame { get; set; }

        public void Initialize(string filePath, VideoCodecType videoCodec, int videoWidth, int videoHeight, int frameRate, AudioCodecType audioCodec, int audioSampleRate, int audioChannelCount, bool isUseSystemTime)
        {
        }

        public void AddVideoFrame(Bitmap frame)
        {
            if (AutoDisposeVideoFrame)
                frame.Dispose();
        }

        public void AddAudioFrame(byte[] audioData)
        {
        }

        public void Close(bool waitFinished)
        {
        }
    }

    /// <summary>
    /// 音频文件生成器
    /// </summary>
    public class AudioFileMaker
    {
    }

    /// <summary>
    /// 授权设置
    /// </summary>
    public static class GlobalUtil
    {
        public static void SetAuthorizedUser(string userName, string password)
        {
        }
    }
}
