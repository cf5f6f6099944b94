using System;
using System.Windows.Threading;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 界面调度扩展
    /// </summary>
    public static class DispatcherExtension
    {
        /// <summary>
        /// 等待界面线程处理完已排队的工作
        /// </summary>
        public static void Wait(this Dispatcher dispatcher)
        {
            dispatcher.Invoke(DispatcherPriority.Background, new Action(() => { }));
        }
    }
}
