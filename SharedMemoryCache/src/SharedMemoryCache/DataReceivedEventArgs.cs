/*
 * Event data that holds its own copy of the first length bytes of a received buffer, so Data is
 * unaffected if the caller reuses that buffer.
 */
using System;

namespace SharedMemoryCache
{
    /// <summary>
    /// 消息数据参数
    /// </summary>
    public class DataReceivedEventArgs : EventArgs
    {
        byte[] _data;
        /// <summary>
        /// 消息数据
        /// </summary>
        public byte[] Data
        {
            get { return _data; }
            private set { _data = value; }
        }

        internal DataReceivedEventArgs(byte[] data, long length) {
            // A null buffer leaves Data null, and a length larger than data.Length makes
            // Array.Copy throw.
            if(data != null) {
                Data = new byte[length];
                Array.Copy(data, Data, length);
            }            
        }
    }
}
