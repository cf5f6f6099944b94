using AlneDor.Framework.Services;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 调试日志
    /// </summary>
    public static class DebugLogger
    {
        /// <summary>
        /// 记录一条日志
        /// </summary>
        public static void RecordLog(string message)
        {
            AppLogger.Log(message);
        }
    }
}
