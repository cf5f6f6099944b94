// 代替外部库 OMCS 的设备列举：这里没有摄像头和声音设备，列表为空。
using System.Collections.Generic;

namespace OMCS.Tools
{
    /// <summary>
    /// 摄像头
    /// </summary>
    public static class Camera
    {
        public static List<CameraInformation> GetCameras()
        {
            return new List<CameraInformation>();
        }
    }

    /// <summary>
    /// 摄像头信息
    /// </summary>
    public class CameraInformation
    {
        public int Index { get; set; }

        /// <summary>
        /// 支持的分辨率
        /// </summary>
        public List<System.Drawing.Size> CameraCapabilities { get; set; }
    }

    /// <summary>
    /// 声音设备
    /// </summary>
    public static class SoundDevice
    {
        public static List<MicrophoneInformation> GetMicrophones()
        {
            return new List<MicrophoneInformation>();
        }

        public static List<SpeakerInformation> GetSpeakers()
        {
            return new List<SpeakerInformation>();
        }
    }

    public class MicrophoneInformation
    {
        public int Index { get; set; }
    }

    public class SpeakerInformation
    {
        public int Index { get; set; }
    }
}
