/*
 * Shows one chat member's camera video with connection status for their camera and microphone, and
 * can record the video and microphone audio to an MP4 file. Init stores the member ID and output
 * directory, then starts both connectors. Connector events may arrive off the UI thread, so each
 * handler moves its work onto the Dispatcher before touching labels or recording state.
 * BeginRecordVideo calls Ready only after a successful camera connection; Ready opens a
 * VideoFileMaker and starts a timer that captures frames, while incoming audio is added as it
 * arrives. EndRecordVideo stops the timer and closes the file, and makerLock serializes access to
 * maker between the timer thread and the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using OMCS.Passive;
using OMCS.Passive.MultiChat;
using Oraycn.MFile;
using System.Windows.Threading;
using System.IO;


namespace OMCS.WPF
{
    public partial class VideoUserControl : UserControl
    {
        /// <summary>
        /// The connector is itself a visual element: it lives in grdVideo and moves to the
        /// full-screen window and back.
        /// </summary>
        private CameraConnector cameraConnector1;

        /// <summary>
        /// Set by Ready and EndRecordVideo on the UI thread and read by Callback on a thread-pool
        /// thread; makerLock guards Close and AddVideoFrame against each other.
        /// </summary>
        private VideoFileMaker maker;
        private System.Threading.Timer videoTimer;
        private readonly object makerLock = new object();
        /// <summary>
        /// Output directory for recordings; if it is left as an empty string, Ready shows a message
        /// and refuses to record.
        /// </summary>
        private string _VideoPath;

        public string MemberID { get; set; }

        private MicrophoneConnector microphoneConnector1 = new MicrophoneConnector();


        /// <summary>
        /// Frames and audio are written only while this is AudioAndVideo.
        /// </summary>
        private RecordMode recordMode = RecordMode.AudioAndVideo;

        ConnectResult connectMicResult;

        /// <summary>
        /// Becomes true after the first successful camera connection and is never set back to false
        /// in this class; it gates BeginRecordVideo.
        /// </summary>
        private bool _VideoSucceed = false;

        public VideoUserControl()
        {
            InitializeComponent();

            this.cameraConnector1 = new CameraConnector();
            this.cameraConnector1.ConnectEnded += new ESBasic.CbGeneric<OMCS.Passive.ConnectResult>(cameraConnector1_ConnectEnded);
            this.cameraConnector1.Disconnected += new ESBasic.CbGeneric<OMCS.Passive.ConnectorDisconnectedType>(cameraConnector1_Disconnected);

            this.microphoneConnector1.ConnectEnded += new ESBasic.CbGeneric<OMCS.Passive.ConnectResult>(microphoneConnector1_ConnectEnded);
            this.microphoneConnector1.Disconnected += new ESBasic.CbGeneric<OMCS.Passive.ConnectorDisconnectedType>(microphoneConnector1_Disconnected);

            microphoneConnector1.AudioDataReceived += new ESBasic.CbGeneric<byte[]>(microphoneConnector_AudioDataReceived);
            // A second ConnectEnded handler: one updates the label, this one stores the result.
            microphoneConnector1.ConnectEnded += new ESBasic.CbGeneric<ConnectResult>(this.MicrophoneConnector_ConnectEnded);
            microphoneConnector1.OwnerOutputChanged += new ESBasic.CbGeneric(this.MicrophoneConnector_OwnerOutputChanged);

            this.grdVideo.Children.Add(this.cameraConnector1);
        }

        /// <summary>
        /// Uses the current MemberID, so Init or the property must have set it first.
        /// </summary>
        public void ReConnect()
        {
            this.cameraConnector1.BeginConnect(this.MemberID);

            this.microphoneConnector1.BeginConnect(this.MemberID);
        }

        /// <summary>
        /// The default empty videopath lets the video be viewed, but any later recording attempt is
        /// refused.
        /// </summary>
        public void Init(IChatUnit unit, bool myself, string videopath = "")
        {
            _VideoPath = videopath;
            this.MemberID = unit.MemberID;

            this.cameraConnector1.BeginConnect(unit.MemberID);
            this.microphoneConnector1.BeginConnect(unit.MemberID);
       }

        /// <summary>
        /// Moves onto the UI thread and then does nothing more.
        /// </summary>
        void MicrophoneConnector_OwnerOutputChanged()
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(new ESBasic.CbGeneric(this.MicrophoneConnector_OwnerOutputChanged));
                return;
            }
        }

        /// <summary>
        /// Always posts to the Dispatcher, even when already on the UI thread, so label updates run
        /// asynchronously.
        /// </summary>
        void cameraConnector1_ConnectEnded(ConnectResult result)
        {
            this.Dispatcher.BeginInvoke(new ESBasic.CbGeneric<ConnectResult>(this.cameraConnector1_ConnectEnded2), result);
        }

        void cameraConnector1_ConnectEnded2(ConnectResult result)
        {
            // On success the label shows a fixed success text; otherwise it shows the enum name of
            // the result.
            this.label_camera.Content = string.Format("视：{0}", result== ConnectResult.Succeed? "正常" :result.ToString() );

            if (result == ConnectResult.Succeed)
                _VideoSucceed = true;
        }

        void microphoneConnector1_ConnectEnded(OMCS.Passive.ConnectResult result)
        {
            this.Dispatcher.BeginInvoke(new ESBasic.CbGeneric<ConnectResult>(this.microphoneConnector1_ConnectEnded2), result);
        }

        void microphoneConnector1_ConnectEnded2(OMCS.Passive.ConnectResult result)
        {
            this.label_microphone.Content =string.Format("音：{0}", result == ConnectResult.Succeed ? "正常" : result.ToString());
        }

        void cameraConnector1_Disconnected(ConnectorDisconnectedType connectorDisconnectedType)
        {
            this.Dispatcher.BeginInvoke(new ESBasic.CbGeneric<ConnectorDisconnectedType>(this.cameraConnector1_Disconnected2), connectorDisconnectedType);
        }

        void cameraConnector1_Disconnected2(ConnectorDisconnectedType connectorDisconnectedType)
        {
            this.label_camera.Content = string.Format("视：断开，{0}", connectorDisconnectedType);
            if (connectorDisconnectedType == ConnectorDisconnectedType.TrialTimeout)
            {
                MessageBox.Show("Trial Timeout");
            }
        }

        void microphoneConnector1_Disconnected(OMCS.Passive.ConnectorDisconnectedType connectorDisconnectedType)
        {
            this.Dispatcher.BeginInvoke(new ESBasic.CbGeneric<ConnectorDisconnectedType>(this.microphoneConnector1_Disconnected2), connectorDisconnectedType);
        }

        void microphoneConnector1_Disconnected2(ConnectorDisconnectedType connectorDisconnectedType)
        {
            this.label_microphone.Content =string.Format("音：断开，{0}",  connectorDisconnectedType);
        }

        void MicrophoneConnector_ConnectEnded(ConnectResult res)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(new ESBasic.CbGeneric<ConnectResult>(this.MicrophoneConnector_ConnectEnded), res);
                return;
            }

            connectMicResult = res;
        }

        /// <summary>
        /// The connector must be removed from grdVideo before being added to the full-screen grid,
        /// because a WPF element can have only one parent; vfs_Closed puts it back.
        /// </summary>
        private void btnFull_Click(object sender, RoutedEventArgs e)
        {
            this.grdVideo.Children.Remove(this.cameraConnector1);

            VideoFullScreen vfs = new VideoFullScreen();
            vfs.grd1.Children.Add(this.cameraConnector1);
            vfs.Closed += new EventHandler(vfs_Closed);
            vfs.Show();
        }

        void vfs_Closed(object sender, EventArgs e)
        {
            this.grdVideo.Children.Add(cameraConnector1);
        }

        /// <summary>
        /// If called off the UI thread, it re-enters through the Dispatcher. Audio is dropped
        /// whenever maker is null, that is, when no recording is open.
        /// </summary>
        void microphoneConnector_AudioDataReceived(byte[] audio)
        {
            if (this.Dispatcher.CheckAccess() == false)
            {
                this.Dispatcher.BeginInvoke(new ESBasic.CbGeneric<Byte[]>(this.microphoneConnector_AudioDataReceived), audio);
            }
            else
            {
                if (this.maker != null)
                    if (this.recordMode == RecordMode.AudioAndVideo)
                        this.maker.AddAudioFrame(audio);
            }
        }

        /// <summary>
        /// Incremented once for each captured frame; -1 means no frame has been taken since the
        /// last reset, so after the first frame it is 0.
        /// </summary>
        private int callBackCount = -1;

        /// <summary>
        /// If called off the UI thread, it posts itself to the Dispatcher and returns at once.
        /// </summary>
        private void Ready()
        {
            if (this.Dispatcher.CheckAccess() == false)
            {
                this.Dispatcher.BeginInvoke(new ESBasic.CbGeneric(this.Ready));
            }
            else
            {

                    if (_VideoPath == string.Empty)
                    {
                        MessageBox.Show("没有指定视频存放的目录");
                        return;
                    }

                    if (!Directory.Exists(_VideoPath))
                    {
                        Directory.CreateDirectory(_VideoPath);
                    }

                    // A new GUID name gives each recording its own file in the directory.
                    string sFile = System.IO.Path.Combine(_VideoPath, Guid.NewGuid().ToString() + ".mp4");

                    // Any earlier recording's timer and file are shut down first, so a restart
                    // never leaves two writers running.
                    if (videoTimer != null)
                    {
                        videoTimer.Dispose();
                        videoTimer = null;
                    }
                    lock (makerLock)
                    {
                        if (maker != null)
                        {
                            maker.Close(true);
                            maker = null;
                        }
                    }

                    maker = new VideoFileMaker();
                    maker.AutoDisposeVideoFrame = true;
                    // The width and height come from the camera's VideoSize at this moment, which
                    // is why recording waits for a successful camera connection.
                    maker.Initialize(sFile, VideoCodecType.H264, cameraConnector1.VideoSize.Width, cameraConnector1.VideoSize.Height, 10, AudioCodecType.G726, 16000, 1, false);
                    // The first tick runs immediately, then one every 100 ms on a thread-pool
                    // thread.
                    videoTimer = new System.Threading.Timer(Callback, null, 0, 100);
    
            }
        }

        /// <summary>
        /// Runs on the timer thread. maker is checked again inside the lock because EndRecordVideo
        /// can close it and set it to null between the outer check and the lock. Ticks with no
        /// current image are skipped.
        /// </summary>
        private void Callback(object state)
        {
            if (maker != null)
            {
                System.Drawing.Bitmap b = cameraConnector1.GetCurrentImage();
                if (b != null)
                {
                    callBackCount++;
                    if (this.recordMode == RecordMode.AudioAndVideo)
                    {
                        lock (makerLock)
                        {
                            if (maker != null)
                                maker.AddVideoFrame(b);
                        }
                    }
                }
            }
        }

        public bool BeginRecordVideo()
        {
            bool ret = false;
            try
            {
                // Blocks the calling thread for 500 ms before the connection flag is checked.
                System.Threading.Thread.Sleep(500);

                // Returns false when the camera has not connected. True means only that Ready was
                // called; Ready can still stop on an empty directory.
                if (_VideoSucceed )
                {
                    this.Ready();
                    ret = true;
                }
                
                return ret;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The timer is disposed before the file is closed, so no new frames are queued during
        /// Close. If nothing is recording, maker is null, Close throws, and the failure message is
        /// shown.
        /// </summary>
        public void EndRecordVideo()
        {
            try
            {
                callBackCount = -1;

                if (videoTimer != null)
                {
                    videoTimer.Dispose();
                    videoTimer = null;
                }

                lock (makerLock)
                {
                    maker.Close(true);
                    maker = null;
                }

                MessageBox.Show("生成视频文件成功！");
            }
            catch (Exception e)
            {
                MessageBox.Show("生成视频文件失败！" + e.Message);
            }

        }

        /// <summary>
        /// Both connectors are disconnected when the control leaves the visual tree; ReConnect can
        /// start them again.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            this.cameraConnector1.Disconnect();
            this.microphoneConnector1.Disconnect();
        }
    }
}
