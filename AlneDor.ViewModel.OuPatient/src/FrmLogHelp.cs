using System;
using AlneDor.Framework.Services;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 界面日志
    /// </summary>
    public static class FrmLogHelp
    {
        /// <summary>
        /// 记录异常
        /// </summary>
        public static void WriteLog(string title, Exception ex)
        {
            AppLogger.Log(title + ex);
        }
    }
}
