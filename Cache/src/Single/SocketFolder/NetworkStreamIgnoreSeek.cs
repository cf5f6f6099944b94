/*
 * NetworkStream subclass whose Seek does nothing; SocketUtil wraps it in a BufferedStream for all
 * protocol traffic.
 */
using System;
using System.Net.Sockets;
using System.IO;

namespace Cache.Single.SocketFolder
{
    /// <summary>
    /// 说明:
    /// 由于缓存服务器写入对象太大，采用网络流写入，由于网络流没有seek方法，
    /// 这里写seek方法，以避免写入中出现异常
    /// </summary>
    /// <remarks>
    /// 不要抛出 SeekNotSupportException 异常
    /// </remarks>
    internal class NetworkStreamIgnoreSeek : NetworkStream
    {
        public NetworkStreamIgnoreSeek(Socket socket, FileAccess access, bool ownsSocket)
            : base(socket, access, ownsSocket)
        {
        }

        public NetworkStreamIgnoreSeek(Socket socket, FileAccess access)
            : base(socket, access)
        {
        }

        public NetworkStreamIgnoreSeek(Socket socket, bool ownsSocket)
            : base(socket, ownsSocket)
        {
        }

        public NetworkStreamIgnoreSeek(Socket socket)
            : base(socket)
        {
        }

        /// <summary>
        /// Returns 0 without moving the position, instead of the NotSupportedException a
        /// NetworkStream throws, so a call to Seek raises no exception.
        /// </summary>
        public override long Seek(long offset, SeekOrigin origin)
        {
            return 0;
        }
    }
}
