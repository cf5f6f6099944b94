/*
 * Wraps one TCP connection to an "ip:port" endpoint in a buffered stream and exposes the byte and
 * line operations SingleServer needs. Every operation first calls GetStream, which reconnects when
 * the stream is closed and returns null when reconnecting fails. In that case Write and Flush do
 * nothing and ReadLine returns null. CallWithTimeout limits each connect to 200 ms, and socket
 * timeouts limit sends and receives to 500 ms.
 */
using System;
using System.Net.Sockets;
using System.Net;
using System.IO;
using System.Threading;
using System.Globalization;

namespace Cache.Single.SocketFolder
{
    /// <summary>
    /// 本类实现一条可用的网络连接
    /// </summary>
    /// <remarks>
    /// 能以流的方式与缓存服务器交换信息，
    /// 提供常用的 Socket包括 缓存用不到 如 Connect close 等
    /// </remarks>
    internal class SocketUtil
    {
        private Socket _socket;
        private Stream _networkStream;
        /// <summary>
        /// Stamped by the pool on return; SocketUtilPool closes connections that have been idle
        /// longer than its chill time.
        /// </summary>
        public DateTime _lastUse;
        public string _EndPoint;
        public SocketUtil(string Endpoit)
        {
            _lastUse = DateTime.Now;
            _EndPoint = Endpoit;
            var endpoit = _EndPoint.Split(':');
            _socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            //不要用内置超时,他并不好用
            _socket.ReceiveTimeout = 500;
            _socket.SendTimeout = 500;
            // A failed or timed-out connect is swallowed, leaving _networkStream null so the first
            // operation retries through GetStream.
            try
            {
                CallWithTimeout(() =>
                {
                    _socket.Connect(new IPEndPoint(IPAddress.Parse(endpoit[0]), int.Parse(endpoit[1], new NumberFormatInfo())));
                }, 200);
                _networkStream = new BufferedStream(new NetworkStreamIgnoreSeek(_socket));
            }
            catch (Exception) { }
        }

        public void Flush()
        {
            _networkStream = GetStream();
            if (_networkStream == null)
                return;
            _networkStream.Flush();
        }

        public void Write(byte[] bytes)
        {
            _networkStream = GetStream();
            if (_networkStream == null)
                return;
            Write(bytes, 0, bytes.Length);
        }
        public void Write(byte[] bytes, int offset, int count)
        {
            _networkStream = GetStream();
            if (_networkStream == null)
                return;
            if (bytes != null)
                _networkStream.Write(bytes, offset, count);
        }

        public string ReadLine()
        {
            _networkStream = GetStream();
            if (_networkStream == null)
                return null;
            byte[] bytes = new byte[1];
            MemoryStream stream = new MemoryStream();
            bool ok = false;
            // Reads one byte at a time so that no byte after the LF is consumed; the CR is kept,
            // and an LF right after it ends the loop. A CR that is not followed by LF stays in the
            // data.
            while ((_networkStream.Read(bytes, 0, 1)) > 0)
            {
                if (bytes[0] == (byte)13)
                {
                    ok = true;
                }
                else
                {
                    if (ok)
                    {
                        if (bytes[0] == (byte)10)
                        {
                            break;
                        }
                        ok = false;
                    }
                }

                stream.Write(bytes, 0, 1);
            }
            // End of stream before any byte arrives throws IOException, which callers treat as a
            // dead connection; an empty line still holds its CR and returns an empty string.
            if (stream == null || stream.Length <= 0)
            {
                throw new IOException("closing dead stream");
            }
            // GetBuffer can include unused zero bytes past Length, and the CR is still present, so
            // both are trimmed; "END\r\n" yields "END".
            string result = System.Text.Encoding.UTF8.GetString(stream.GetBuffer());
            return result.TrimEnd(new[] { '\0', '\r', '\n' });
        }

        public void Close()
        {
            if (_networkStream != null)
                _networkStream.Close();
            _socket.Close();
        }

        internal void Read(byte[] bytes)
        {
            _networkStream = GetStream();
            if (_networkStream == null)
                return;
            if (bytes == null)
                return;

            int total = 0;
            while (total < bytes.Length)
            {
                int read = _networkStream.Read(bytes, total, bytes.Length - total);
                // A Read returning 0 means the peer closed; otherwise the loop continues until the
                // buffer is full, since one Read may return fewer bytes than asked.
                if (read <= 0)
                    throw new IOException("closing dead stream");
                total += read;
            }
        }
        internal void ClearEndOfLine()
        {
            _networkStream = GetStream();
            if (_networkStream == null)
                return;
            byte[] bytes = new byte[1];
            bool ok = false;
            // Consumes bytes through the next CRLF; at end of stream it simply returns.
            while ((_networkStream.Read(bytes, 0, 1)) > 0)
            {
                if (bytes[0] == (byte)13)
                {
                    ok = true;
                }
                else if (ok)
                {
                    if (bytes[0] == (byte)10) return;
                    ok = false;
                }
            }
        }

        private static void CallWithTimeout(Action action, int timeoutMilliseconds)
        {
            Thread threadToKill = null;
            Action wrappedAction = () =>
            {
                threadToKill = Thread.CurrentThread;
                action();
            };

            // The action runs on a pool thread while this thread waits; on success, EndInvoke
            // rethrows any exception from the action.
            IAsyncResult result = wrappedAction.BeginInvoke(null, null);
            if (result.AsyncWaitHandle.WaitOne(timeoutMilliseconds))
            {
                wrappedAction.EndInvoke(result);
            }
            else
            {
                // On timeout the worker is aborted if it has started, and TimeoutException is
                // raised; both callers here catch it.
                if (threadToKill != null)
                    threadToKill.Abort();
                throw new TimeoutException();
            }
        }

        /// <summary>
        /// 高效访问流
        /// </summary>
        /// <returns></returns>
        public Stream GetStream()
        {
            // A closed stream reports CanRead and CanWrite as false, which triggers the rebuild
            // below.
            if (_networkStream != null && _networkStream.CanRead && _networkStream.CanWrite)
            {
                return _networkStream;
            }
            else
            {
                var endpoit = _EndPoint.Split(':');
                if (_networkStream != null)
                {
                    try { _networkStream.Close(); }
                    catch { }
                }
                // The old socket is closed and replaced, because a closed Socket cannot reconnect;
                // the timeouts are set again on the new one.
                _socket.Close();
                _socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                //不要用内置超时,他并不好用
                _socket.ReceiveTimeout = 500;
                _socket.SendTimeout = 500;
                try
                {
                    CallWithTimeout(() =>
                    {
                        if (!_socket.Connected)
                            _socket.Connect(new IPEndPoint(IPAddress.Parse(endpoit[0]), int.Parse(endpoit[1], new NumberFormatInfo())));
                    }, 200);
                    _networkStream = new BufferedStream(new NetworkStreamIgnoreSeek(_socket));
                    return _networkStream;
                }
                catch
                {
                    // On failure the new socket is closed and null is returned; the next call
                    // tries again.
                    _socket.Close();
                    return null;
                }
            }
        }
    }
}
