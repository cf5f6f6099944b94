using System.Configuration;

namespace AlneDor.Config
{
    /// <summary>
    /// 电话盒（USB来电盒）。本机没有电话盒驱动：设备始终未打开，打开时返回提示
    /// </summary>
    public static class TelBox
    {
        /// <summary>
        /// 设备是否在工作
        /// </summary>
        public static bool IsWorking { get; private set; }

        /// <summary>
        /// 线路是否忙
        /// </summary>
        public static bool IsBusy { get; private set; }

        /// <summary>
        /// 最近的错误信息
        /// </summary>
        public static string ErrorMsg { get; private set; } = string.Empty;

        /// <summary>
        /// 外线前缀号码
        /// </summary>
        public static string PreCallNumber { get; set; } = ConfigurationManager.AppSettings["PreCallNumber"] ?? string.Empty;

        /// <summary>
        /// 最近的来电号码
        /// </summary>
        public static string CallBackNumbers { get; private set; } = string.Empty;

        /// <summary>
        /// 打开设备
        /// </summary>
        public static bool OpenDev(ref string msg)
        {
            msg = ErrorMsg = "未检测到电话盒设备";
            return false;
        }

        /// <summary>
        /// 关闭设备
        /// </summary>
        public static void CloseDev()
        {
            IsWorking = false;
        }

        /// <summary>
        /// 断开USB线路
        /// </summary>
        public static void BreakOffUSBLine()
        {
        }

        /// <summary>
        /// 是否已挂机
        /// </summary>
        public static bool IsTelHangUp(ref string msg)
        {
            return true;
        }

        /// <summary>
        /// 拨号
        /// </summary>
        public static bool CallTelephone(string number, ref string msg)
        {
            msg = ErrorMsg = "未检测到电话盒设备";
            return false;
        }

        /// <summary>
        /// 挂机
        /// </summary>
        public static void HangUp()
        {
            IsBusy = false;
        }

        /// <summary>
        /// 停止通话
        /// </summary>
        public static void StopCall()
        {
            IsBusy = false;
        }

        /// <summary>
        /// 拒接来电
        /// </summary>
        public static void RefuseCallin()
        {
        }

        /// <summary>
        /// 开始录音
        /// </summary>
        public static bool CallRecorder(string filePath, ref string msg)
        {
            msg = ErrorMsg = "未检测到电话盒设备";
            return false;
        }

        /// <summary>
        /// 停止录音
        /// </summary>
        public static bool StopCallRecorder()
        {
            return false;
        }
    }
}
