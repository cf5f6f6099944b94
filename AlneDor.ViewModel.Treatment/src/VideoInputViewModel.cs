/*
 * View model for a video capture dialog that exposes start, stop, save and cancel commands bound
 * from the view. Saving publishes the TxtFileName text under the key "VideoInputViewModel" to two
 * record view models, through an event aggregator obtained for this type.
 */
using Oraycn.MCapture;
using Oraycn.MFile;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using AlneDor.Client.Base;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Toolkit;
using FrmElereCordViewModel = AlneDor.ViewModel.OuPatient.FrmElereCordViewModel;

namespace AlneDor.ViewModel.Treatment
{
    /// <summary>
    /// 视频采集
    /// </summary>
    public class VideoInputViewModel : ViewModelBase
    {
        #region 变量状态

        private MediaPlayer mediaPlayer = new MediaPlayer();
        public string TempPath = AppDomain.CurrentDomain.BaseDirectory;
        private DispatcherTimer timer = new DispatcherTimer()
        {
            Interval = TimeSpan.FromMilliseconds(100),
        };

        /// <summary>
        /// The aggregator is looked up with this view model's type, and each Publish call names the
        /// receiving view model type.
        /// </summary>
        private IEventAggregator SelfEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(VideoInputViewModel));

        private ICapturer audioCapturer;
        private ICapturer videoCapturer;
        private VideoFileMaker videoFileMaker;
        private AudioFileMaker audioFileMaker;


        #endregion


        #region 实体或字段

        public DateTime DTTT;
        private string _txtfileName = string.Empty;
        TimeSpan tspan = new TimeSpan();

        #endregion


        #region 命令

        public ICommand VideoInputCommand { get; private set; }
        public ICommand VideoStopCommand { get; private set; }
        public ICommand VideoSaveCommand { get; private set; }
        public ICommand VideoCancelCommand { get; private set; }

        #endregion


        #region 构造

        public VideoInputViewModel()
        {
            DateTime dt1 = DateTime.Now;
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
            // Each command wraps a private handler; the parameter from the binding is passed
            // through unchanged.
            this.VideoInputCommand = new ViewModelCommand(delegate (object parameter)
            {
                this.VideoInputExcute(parameter);
            });
            this.VideoStopCommand = new ViewModelCommand(delegate (object parameter)
            {
                this.VideoStopExcute(parameter);
            });
            this.VideoSaveCommand = new ViewModelCommand(delegate (object parameter)
            {
                this.VideoSaveExcute(parameter);
            });
            this.VideoCancelCommand = new ViewModelCommand(delegate (object parameter)
            {
                this.VideoCancelExcute(parameter);
            });

        }

        #endregion


        #region 属性

        public string TxtFileName
        {
            get { return this._txtfileName; }
            // SetProperty on the base class stores the value; whatever the view binds here is what
            // the save command sends.
            set { this.SetProperty(ref _txtfileName, value); }
        }

        #endregion

        #region 绑定方法

        private void VideoInputExcute(object parameter)
        {
        }
        private void VideoStopExcute(object parameter)
        {
        }
        /// <summary>
        /// 保存录制视频
        /// </summary>
        /// <param name="parameter"></param>
        private void VideoSaveExcute(object parameter)
        {
            // The key names the sender, so receivers can tell this message from the voice
            // recorder's. The voice recorder publishes under "VoiceInputViewModel" with a
            // "path|name" value, while here the value is only the file name text.
            var str = new KeyValuePair<string, string>("VideoInputViewModel", TxtFileName);
            // The same pair goes to both receivers, first FrmElereCordViewModel and then
            // FrmElectRecordsViewModel.
            SelfEventAggregator.Publish(str, typeof(FrmElereCordViewModel));
            SelfEventAggregator.Publish(str, typeof(FrmElectRecordsViewModel));
        }
        private void VideoCancelExcute(object parameter)
        {

        }

        #endregion
    }
}
