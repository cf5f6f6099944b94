using System;
using System.Diagnostics;

namespace AlneDor.Framework.Services
{
    /// <summary>
    /// 程序日志：写到 Trace（由 app.config 的监听器决定去处）
    /// </summary>
    public static class AppLogger
    {
        public static void Log(string message)
        {
            Trace.TraceError(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message);
        }

        public static void Log(Exception ex)
        {
            Log(ex.ToString());
        }
    }
}
