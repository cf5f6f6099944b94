// 代替外部录音库 VoiceRecorder.Audio：这里没有录音设备，开始监听或录音都像没有设备时一样抛出 BadDeviceId 错误，状态保持 Stopped。
using System;

namespace VoiceRecorder.Audio
{
    /// <summary>
    /// 录音状态
    /// </summary>
    public enum RecordingState
    {
        Stopped,
        Monitoring,
        Recording
    }

    /// <summary>
    /// 录音机
    /// </summary>
    public interface IAudioRecorder
    {
        /// <summary>
        /// 开始监听某个输入设备
        /// </summary>
        void BeginMonitoring(int recordingDevice);

        /// <summary>
        /// 开始录音到 WAV 文件
        /// </summary>
        void BeginRecording(string waveFileName);

        void Stop();

        RecordingState RecordingState { get; }

        event EventHandler Stopped;
    }

    /// <summary>
    /// 没有录音设备的录音机
    /// </summary>
    public class AudioRecorder : IAudioRecorder
    {
        private const string NoDevice = "BadDeviceId calling waveInOpen";

        public RecordingState RecordingState
        {
            get { return RecordingState.Stopped; }
        }

        public event EventHandler Stopped;

        public void BeginMonitoring(int recordingDevice)
        {
            throw new InvalidOperationException(NoDevice);
        }

        public void BeginRecording(string waveFileName)
        {
            throw new InvalidOperationException(NoDevice);
        }

        public void Stop()
        {
        }
    }

    /// <summary>
    /// 保存格式
    /// </summary>
    public enum SaveFileFormat
    {
        Wav
    }

    /// <summary>
    /// 保存录音文件
    /// </summary>
    public class AudioSaver
    {
        private readonly string _inputFile;

        public AudioSaver(string inputFile)
        {
            _inputFile = inputFile;
        }

        public SaveFileFormat SaveFileFormat { get; set; }
    }
}
