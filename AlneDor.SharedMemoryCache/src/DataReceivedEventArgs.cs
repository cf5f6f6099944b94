/*
 * Event arguments that hold their own copy of the first bytes of a buffer.
 */
using System;

namespace AlneDor.SharedMemoryCache
{
    /// <summary>
    /// 数据传递的事件参数
    /// </summary>
    /// <remarks>主要用来向界面中传递数据</remarks>
    public class DataReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// 要传递的数据
        /// </summary>
        public byte[] Data { get; private set; }

        /// <summary>
        /// 初始化对象
        /// </summary>
        /// <param name="data">要传递的数据</param>
        internal DataReceivedEventArgs(byte[] data, long length)
        {
            // A null data leaves Data null; otherwise length bytes are copied into a new array, so
            // length must not exceed data.Length.
            if (data != null)
            {
                Data = new byte[length];
                Array.Copy(data, Data, length);
            }
        }
    }
}
