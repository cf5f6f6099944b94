namespace ObneNix.Windows.Presentation.WebcamPlayer
{
    /// <summary>
    /// 摄像头设备；本机不接采集设备，设备列表为空，设备不会运行
    /// </summary>
    public class CapDevice
    {
        /// <summary>
        /// 已安装的采集设备
        /// </summary>
        public static FilterInfo[] DeviceMonikers
        {
            get { return new FilterInfo[0]; }
        }

        /// <summary>
        /// 所用设备的名字串
        /// </summary>
        public string MonikerString { get; set; }

        /// <summary>
        /// 设备是否在运行
        /// </summary>
        public bool IsRunning { get; private set; }

        /// <summary>
        /// 停止采集
        /// </summary>
        public void Stop()
        {
            IsRunning = false;
        }
    }

    /// <summary>
    /// 采集设备的信息
    /// </summary>
    public class FilterInfo
    {
        public string MonikerString { get; set; }
    }
}
