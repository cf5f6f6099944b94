/*
 * Wraps a webcam player so a host can open the first capture device found, read its current frame
 * as a normal or mirrored bitmap, and stop it again. OpenCamera gives the player a new device,
 * picks the first device moniker, and copies the device's running state into IsRunning.
 * CloseCamera stops the device and refreshes the same flag. Failures are shown to the user as
 * message prompts rather than thrown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ObneNix.Windows.Presentation.WebcamPlayer;
using AlneDor.Client.Base;

namespace AlneDor.Client.OuPatient
{

    public partial class CameraControl : UserControl
    {
        /// <summary>
        /// The value is only refreshed when OpenCamera or CloseCamera reads it from the device, or
        /// when a caller sets it.
        /// </summary>
        private bool _isRunning = false;

        public CameraControl()
        {
            InitializeComponent();          
        }

        public bool IsRunning
        {
            get
            {
                return _isRunning;
            }
            set
            {
                _isRunning = value;
            }
        }

        public System.Windows.Media.Imaging.BitmapSource CaptureImage()
        {
            return this.camPlayer.CurrentBitmap;
        }

        public System.Windows.Media.Imaging.BitmapSource CaptureImageReverse()
        {
            return this.camPlayer.CurrentBitmapReverse;
        }

        /// <summary>
        /// 打开摄像头
        /// </summary>
        public void OpenCamera()
        {
            try
            {
                camPlayer.Device = new CapDevice();
                // The device is assigned before this check, so with no camera the player keeps an
                // unconfigured CapDevice and IsRunning keeps its earlier value.
                if (CapDevice.DeviceMonikers.Length <= 0)
                {
                    FrmMessageRemind.Show("找不到摄像头(驱动)，请检查摄像头(驱动)是否安装！");
                    return;
                }
                // Index 0 means that with several cameras attached, only the first listed one is
                // ever used.
                camPlayer.Device.MonikerString = CapDevice.DeviceMonikers[0].MonikerString;
                IsRunning = camPlayer.Device.IsRunning;
                if (!IsRunning)
                {
                    FrmMessageRemind.Show("摄像头初始化异常，请拔掉摄像头数据线重新插入！");
                }
            }
            catch (Exception)
            {
                IsRunning = false;
                FrmMessageRemind.Show("摄像头初始化异常，请拔掉摄像头数据线重新插入！");
            }
        }

        /// <summary>
        /// 关闭摄像头
        /// </summary>
        public void CloseCamera()
        {
            try
            {
                if (camPlayer.Device != null)
                {
                    camPlayer.Device.Stop();
                    // If Stop throws, the empty catch below leaves IsRunning at its earlier value.
                    IsRunning = camPlayer.Device.IsRunning;
                    GC.Collect();
                }
            }
            catch (Exception)
            {
                
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
             // On load the player has no device unless one was already assigned, so this call
             // usually does nothing.
             CloseCamera();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
         

        }

     
    }

}
