/*
 * Records speech from an audio device to a temporary WAV file, shows a running clock, plays the
 * recording back, and publishes the file to two record view models. The constructor starts
 * monitoring device 0 and binds six commands. The IsInputCheck toggle decides whether
 * VoiceInputExcute starts a recording with a new GUID name or stops it. The timer field drives the
 * recording clock, and timer2 shows playback progress. waveFileName is shared by recording,
 * playback, retake, save and SaveAs; after SaveAs moves the file, playback falls back to SavePath.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VoiceRecorder.Audio;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Toolkit;
using AlneDor.Client.Base;
using System.Windows.Media;
using System.Windows.Threading;
using BaseForm = AlneDor.Client.Base.BaseForm;
using System.IO.Compression;
using FrmElereCordViewModel = AlneDor.ViewModel.OuPatient.FrmElereCordViewModel;

namespace AlneDor.ViewModel.Treatment
{
    /// <summary>
    /// 语音录入
    /// </summary>
    
    public class VoiceInputViewModel : ViewModelBase
    {
        #region 变量状态

        public const string ViewName = "RecorderView";
        private readonly IAudioRecorder recorder;//录音
        float lastPeak;//音量Peak参数
        string waveFileName; //保存录制
        public int times = 0;

        public string pathName = string.Empty;//预留
        /// <summary>
        /// Recording clock: each 100 ms tick rewrites TxtTimer from the time elapsed since DTTT.
        /// </summary>
        DispatcherTimer timer = new DispatcherTimer()
        {
            Interval = TimeSpan.FromMilliseconds(100),
        };
        /// <summary>
        /// Playback clock: started when the media opens, it shows position against duration.
        /// </summary>
        DispatcherTimer timer2 = new DispatcherTimer()
        {
            Interval = TimeSpan.FromMilliseconds(100),
        };
        private IEventAggregator SelfEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(VoiceInputViewModel));

        #endregion

        #region 实体或字段

        public string _txtTimer = string.Empty;
        /// <summary>
        /// Four button flags. This starting pattern is restored after a retake or a failed start,
        /// and stopping sets {true, false, true, true}.
        /// </summary>
        private bool[] _isBtnsEnabled = { false, true, false, false };
        public bool _isChecked = false;
        public bool _isnputCheck = false;

        MediaPlayer mediaPlayer = null;
        public DateTime DTTT;
        /// <summary>
        /// Set only by SaveAs; playback uses it once the temporary file no longer exists.
        /// </summary>
        public string SavePath;
        /// <summary>
        /// Bare GUID file name of the latest recording, sent together with the full path on save.
        /// </summary>
        public string _fileName;

        /// <summary>
        /// Duration of the opened media; it keeps its old value when the media reports none.
        /// </summary>
        TimeSpan tspan = new TimeSpan();

        #endregion

        #region 命令

        public ICommand VoiceInputCommand { get; private set; }
        public ICommand VoiceStopCommand { get; private set; }
        public ICommand VoicePlayCommand { get; private set; }
        public ICommand VoiceSaveCommand { get; private set; }
        public ICommand VoiceCancelCommand { get; private set; }
        public ICommand VoiceRepeatCommand { get; private set; }

        #endregion


        #region 构造

        public VoiceInputViewModel()
        {
            DateTime dt1 = DateTime.Now;
            recorder = new AudioRecorder();
            //录音将从默认音频设备开始,选择最接近的WAV格式
            BeginMonitoring(0);
            // Subscribed after monitoring begins; a Stopped event from the recorder halts the
            // playback clock.
            recorder.Stopped += OnRecorderStopped;
            Init();
        }

        #endregion


        #region 方法
        private void SubscribeInit()
        {
        }
        /// <summary>
        /// 绑定属性初始化
        /// </summary>
        private void Init()
        {
            // Each command calls its handler; VoicePlayCommand discards the string that
            // VoicePlayExcute returns.
            this.VoiceInputCommand = new ViewModelCommand(delegate (object parameter)
            {
                this.VoiceInputExcute(parameter);
            });
            this.VoiceStopCommand = new ViewModelCommand(delegate (object parameter)
            {
                this.VoiceStopExcute(parameter);
            });
            this.VoicePlayCommand = new ViewModelCommand(delegate (object parameter)
            {
                this.VoicePlayExcute(parameter);
            });
            this.VoiceSaveCommand = new ViewModelCommand(delegate (object parameter)
            {
                this.VoiceSaveExcute(parameter);
            });
            this.VoiceCancelCommand = new ViewModelCommand(delegate (object parameter)
            {
                this.VoiceCancelExcute(parameter);
            });
            this.VoiceRepeatCommand = new ViewModelCommand(delegate (object parameter)
                {
                    this.VoiceRepeatExcute(parameter);
                });
        }

        #endregion


        #region 属性
        public string TxtTimer
        {
            get { return this._txtTimer; }
            set { this.SetProperty(ref _txtTimer, value); }
        }
        /// <summary>
        /// Callers assign a new array rather than changing elements, so this setter runs on every
        /// stage change.
        /// </summary>
        public bool[] IsBtnsEnabled
        {
            get { return _isBtnsEnabled; }
            set { this.SetProperty(ref _isBtnsEnabled, value); }
        }
        public bool IsChecked
        {
            get { return this._isChecked; }
            set
            {
                this.SetProperty(ref _isChecked, value);
            }
        }
        public bool IsInputCheck
        {
            get { return this._isnputCheck; }
            set { this.SetProperty(ref _isnputCheck, value); }
        }
        #endregion

        #region 属性方法
        /// <summary>
        /// 采集声音(开始采集)
        /// </summary>
        /// <param name="parameter"></param>
        private void VoiceInputExcute(object parameter)
        {
            // The toggle's state decides the action: checked starts recording, unchecked stops it.
            if (IsInputCheck)
            {
                // Any playback clock is stopped first so it no longer writes to TxtTimer while
                // recording runs.
                if (timer2.IsEnabled)
                {
                    timer2.Stop();
                }
                //计时
                DTTT = System.DateTime.Now;
                // The Tick handler is removed before it is added, so repeated recordings keep a
                // single handler on this timer.
                timer.Tick -= timer_Tick;
                timer.Tick += timer_Tick;

                timer.Start();

                DateTime dt1 = DateTime.Now;
                IsBtnsEnabled = new bool[] { false, true, false, false };

                // A new file is started only when the recorder is monitoring or stopped; if it is
                // already recording, the clock restarts but the current file continues.
                if (recorder.RecordingState == RecordingState.Monitoring || recorder.RecordingState == RecordingState.Stopped)
                {
                    //开始录音
                    BeginRecording();
                }
            }
            else
            {
                VoiceStopExcute(null);
            }
        }
        /// <summary>
        /// 停止录音
        /// </summary>
        /// <param name="parameter"></param>
        private void VoiceStopExcute(object parameter)
        {
            // Both timers stop, so TxtTimer keeps the last value shown.
            if (timer.IsEnabled)
            {
                timer.Stop();
            }
            if (timer2.IsEnabled)
            {
                timer2.Stop();
            }

            IsBtnsEnabled = new bool[] { true, false, true ,true };
            //结束录制当前音频
            if (recorder.RecordingState == RecordingState.Recording) Stop();
        }
        /// <summary>
        /// 重录
        /// </summary>
        /// <param name="parameter"></param>
        private void VoiceRepeatExcute(object parameter)
        {
            if (timer2.IsEnabled)
            {
                timer2.Stop();
            }
            // The tick handler is removed here; VoicePlayExcute adds it again on the next play.
            timer2.Tick -= timer2_Tick;
            // The player is closed and its handler removed before the recording file is deleted
            // below.
            if (mediaPlayer != null)
            {
                mediaPlayer.Close();
                mediaPlayer.MediaOpened -= mediaPlayer_MediaOpened;
            }

            // Removes the current recording. waveFileName keeps the deleted path until the next
            // recording picks a new one, and a missing or null path is skipped.
            DeleteTempFiles(waveFileName);
            IsBtnsEnabled = new bool[] { false, true, false, false };
        }


        /// <summary>
        /// 保存录音
        /// </summary>
        /// <param name="parameter"></param>
        private void VoiceSaveExcute(object parameter)
        {
            // The value is the full path, a pipe, then the bare name, such as
            // "...\VoiceFile\<guid>.wav|<guid>.wav". Before any recording both parts are null and
            // the value is just "|".
            var str = new KeyValuePair<string, string>("VoiceInputViewModel", Save() + "|" + _fileName);
            SelfEventAggregator.Publish(str, typeof(FrmElereCordViewModel));
            SelfEventAggregator.Publish(str, typeof(FrmElectRecordsViewModel));
        }
        private void VoiceCancelExcute(object parameter)
        {

        }
        /// <summary>
        /// 播放录制
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        private string VoicePlayExcute(object parameter)
        {
            // Playback runs only while the play toggle is checked; otherwise the method only
            // returns SavePath.
            if (IsChecked)
            {
                // Removed, then added, so timer2 keeps a single Tick handler however often play is
                // pressed.
                timer2.Tick -= timer2_Tick;
                timer2.Tick += timer2_Tick;
                // A new player is made on each play. The previous one is closed first.
                if (mediaPlayer != null)
                {
                    mediaPlayer.Close();
                    mediaPlayer.MediaOpened -= mediaPlayer_MediaOpened;
                }
                mediaPlayer = null;
                mediaPlayer = new MediaPlayer();
                mediaPlayer.MediaOpened += mediaPlayer_MediaOpened;
                string path = string.Empty;
                // The temporary recording is preferred; once SaveAs has moved it, the saved copy
                // at SavePath is played instead. A null path makes File.Exists return false.
                if (File.Exists(waveFileName))
                {
                    mediaPlayer.Open(new Uri(waveFileName));
                    mediaPlayer.Play();
                }
                else
                {
                    if (!File.Exists(SavePath))
                    {
                        Toolkit.MessageBox.Show("文件不存在！！！");
                        // Returns empty when neither file exists; otherwise SavePath is returned,
                        // even when the temporary file was the one played.
                        return string.Empty;
                    }
                    mediaPlayer.Open(new Uri(SavePath));
                    mediaPlayer.Play();
                }
            }
            return SavePath;
        }

        void mediaPlayer_MediaOpened(object sender, EventArgs e)
        {
            // The duration is known only after the media opens, so the progress timer is started
            // from this handler rather than from VoicePlayExcute.
            if (mediaPlayer.NaturalDuration.HasTimeSpan)
            {
                //获取音频时间       
                tspan = mediaPlayer.NaturalDuration.TimeSpan;
            }
            if (timer2.IsEnabled)
            {
                timer2.Stop();
            }
            // Stop followed by Start restarts the progress display from this opening.
            timer2.Start();

        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // Worked example: 1 min 5.237 s after DTTT shows "01:05:23". Minutes is the 0 to 59
            // part, so after an hour the display counts from 00 again.
            TimeSpan span1 = System.DateTime.Now - DTTT;

            // Hundredths are the milliseconds divided by ten, zero-padded to two digits.
            TxtTimer = string.Format("{0:d2}:{1:d2}:{2:d2}", span1.Minutes, span1.Seconds, span1.Milliseconds / 10);
        }

        void timer2_Tick(object sender, EventArgs e)
        {
            // Source is checked so that a tick with no opened media writes nothing.
            if (mediaPlayer.Source != null)
            {
                try
                {
                    TxtTimer = string.Format("{0} / {1}", mediaPlayer.Position.ToString(@"mm\:ss"), tspan.ToString(@"mm\:ss"));
                    // The comparison is to the whole second. With a 00:41 duration, the player is
                    // closed and the toggle cleared once the position text also reads 00:41.
                    if (mediaPlayer.Position.ToString(@"mm\:ss") == tspan.ToString(@"mm\:ss"))
                    {
                        IsChecked = false;
                        mediaPlayer.Close();
                    }
                }
                catch
                {

                }

            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <returns></returns>
        public string Save()
        {
            // Returns the temporary recording path, or null before the first recording.
            return waveFileName;
        }
        /// <summary>
        /// 另存为
        /// </summary>
        /// <param name="fileName"></param>
        public void SaveAs(string fileName)
        {
            AudioSaver audioSaver = new AudioSaver(waveFileName);
            // The extension test ignores case, so ".WAV" is accepted; any other extension only
            // shows a message.
            if (fileName.ToLower().EndsWith(".wav"))
            {
                audioSaver.SaveFileFormat = SaveFileFormat.Wav;
                // File.Copy does not overwrite, so an existing target throws before the temporary
                // file is deleted.
                File.Copy(waveFileName, fileName);
                SavePath = fileName;
                //删除临时录制文件
                DeleteTempFiles(waveFileName);
            }
            else
            {
                Toolkit.MessageBox.Show("Please select a supported output format");
            }
        }

        /// <summary>
        /// 录制完成后删除文件
        /// </summary>
        /// <param name="tempFile"></param>
        private void DeleteTempFiles(string tempFile)
        {
            // A missing file or a null path is skipped without error.
            if (File.Exists(tempFile))
            {
                File.Delete(tempFile);
            }
        }

        private void OnRecorderStopped(object sender, EventArgs e)
        {
            // Stops the playback clock, not the recording clock.
            timer2.Stop();
        }

        private void BeginMonitoring(int recordingDevice)
        {
            try
            {
                recorder.BeginMonitoring(recordingDevice);
            }
            catch (Exception ex)
            {
                // A bad device shows up as this message text and gets a driver reminder, while
                // other errors show the exception. Neither is rethrown, so construction still
                // completes.
                if (ex.Message.Contains("BadDeviceId calling waveInOpen"))
                {
                    FrmMessageRemind.Show("请确认驱动是否安装成功");
                }
                else
                {
                    BaseForm.FrmShowError.Show(ex);
                }
            }
        }

        private void BeginRecording()
        {
            // Each recording gets a new GUID name, so a new recording does not reuse an earlier
            // file name.
            _fileName = Guid.NewGuid().ToString() + ".wav";
            // The file goes into a VoiceFile folder under the application base directory, such as
            // <base>\VoiceFile\<guid>.wav.
            waveFileName = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory + "VoiceFile\\", _fileName);

            try
            {
                string waveFilePath = Path.GetDirectoryName(waveFileName);
                // The folder is created on the first recording if it is missing.
                if (!Directory.Exists(waveFilePath))
                    Directory.CreateDirectory(waveFilePath);
                recorder.BeginRecording(waveFileName);
            }
            catch (Exception ex)
            {
                // On any failure the error is shown, the toggle is cleared and the buttons go back
                // to their initial state; the timer started by the caller is stopped.
                BaseForm.FrmShowError.Show(ex);
                timer.Stop();
                IsInputCheck = false;
                IsBtnsEnabled = new bool[] { false, true, false, false };
            }
        }

        /// <summary>
        /// 结束当前音频的录制
        /// </summary>
        private void Stop()
        {
            // Reached from VoiceStopExcute only while the recorder is recording.
            recorder.Stop();
        }
        #endregion
    }
}
