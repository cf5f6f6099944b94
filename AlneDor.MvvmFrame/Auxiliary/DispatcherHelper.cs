using System;
using System.Windows;
using System.Windows.Threading;

namespace AlneDor.MvvmFrame.Auxiliary
{
    /// <summary>
    /// 界面线程调度
    /// </summary>
    public static class DispatcherHelper
    {
        /// <summary>
        /// 界面线程的调度器
        /// </summary>
        public static Dispatcher UIDispatcher { get; private set; }

        /// <summary>
        /// 取得界面线程调度器（已取得时不变；有Application时取它的调度器）
        /// </summary>
        public static void Initialize()
        {
            if (UIDispatcher != null && UIDispatcher.Thread.IsAlive)
            {
                return;
            }
            UIDispatcher = Application.Current != null ? Application.Current.Dispatcher : Dispatcher.CurrentDispatcher;
        }

        /// <summary>
        /// 在界面线程上执行：当前即界面线程时立即执行，否则异步排入界面线程
        /// </summary>
        public static void CheckBeginInvokeOnUI(Action action)
        {
            Initialize();
            if (UIDispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                UIDispatcher.BeginInvoke(action);
            }
        }

        /// <summary>
        /// 带参数在界面线程上执行
        /// </summary>
        public static void CheckBeginInvokeOnUI<T>(Action<T> action, T arg)
        {
            CheckBeginInvokeOnUI(() => action(arg));
        }

        /// <summary>
        /// 带两个参数在界面线程上执行
        /// </summary>
        public static void CheckBeginInvokeOnUI<T1, T2>(Action<T1, T2> action, T1 arg1, T2 arg2)
        {
            CheckBeginInvokeOnUI(() => action(arg1, arg2));
        }

        /// <summary>
        /// 带三个参数在界面线程上执行
        /// </summary>
        public static void CheckBeginInvokeOnUI<T1, T2, T3>(Action<T1, T2, T3> action, T1 arg1, T2 arg2, T3 arg3)
        {
            CheckBeginInvokeOnUI(() => action(arg1, arg2, arg3));
        }

        /// <summary>
        /// 异步排入界面线程执行
        /// </summary>
        public static void BeginInvokeOnUI(Action action)
        {
            Initialize();
            UIDispatcher.BeginInvoke(action);
        }

        /// <summary>
        /// 在界面线程上同步执行
        /// </summary>
        public static void Invoke(Action action)
        {
            Initialize();
            if (UIDispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                UIDispatcher.Invoke(action);
            }
        }
    }
}
