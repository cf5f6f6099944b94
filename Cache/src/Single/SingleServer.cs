/*
 * Talks to one memcached server over its text protocol, borrowing a pooled SocketUtil for each
 * call and returning it in finally. Get sends "get" and parses the reply in LoadItem. Set goes
 * through SetItem, which binary-serializes the CachedContent envelope and sends a "set" command. A
 * connection that hits an IOException is closed and set to null, so it is not returned to the
 * pool.
 */
using System;
using Cache.Single.SocketFolder;
using System.Net.Sockets;
using System.Net;
using System.IO;
using System.Globalization;
using System.Text;
using Cache.Format;

namespace Cache.Single
{
    /// <summary>
    /// 缓存环的单个缓存服务器
    /// </summary>
    internal class SingleServer
    {
        public string _EndPoint;
        public int ServerID;

        public SingleServer() { }

        public SingleServer(string EndPoint)
        {
            _EndPoint = EndPoint;
        }

        public bool Delete(string key)
        {
            if (key == null)
                return false;
            bool rt = false;
            SocketUtil sock = null;
            StringBuilder cmd = new StringBuilder("delete ").Append(key);
            cmd.Append("\r\n");

            try
            {
                sock = SocketUtilManage.GetSocketUtil(_EndPoint);
                sock.Write(Encoding.UTF8.GetBytes(cmd.ToString()));
                sock.Flush();
                string line = sock.ReadLine();
                // Only DELETED counts as success; NOT_FOUND and error replies give false.
                rt = line == "DELETED";
                return rt;
            }
            catch (Exception ex)
            {
                // Only I/O failures discard the connection; other failures, including a null
                // connection from the manager, return false and give any connection back to the
                // pool.
                if (ex is IOException)
                {
                    if (sock != null)
                    {
                        sock.Close();
                        sock = null;
                    }
                }
                return false;
            }

            finally
            {
                SocketUtilManage.ReclaimSocketUtil(sock);
            }
        }


        public bool Exists(string key)
        {
            // A null key returns false without contacting the server.
            if (key == null)
                return false;
            bool rt = false;
            if (Get(key) != null)
            {
                rt = true;
            }

            return rt;
        }


        public CachedContent Get(string key)
        {
            // Taken outside the try, so an exception from an exhausted pool reaches the caller.
            SocketUtil sock = SocketUtilManage.GetSocketUtil(_EndPoint);
            try
            {
                var cmd = "get " + key + "\r\n";
                sock.Write(Encoding.UTF8.GetBytes(cmd));
                sock.Flush();

                return LoadItem(sock);
            }
            catch (Exception)
            {
                // Any failure closes the connection and reads as a miss.
                if (sock != null)
                {
                    sock.Close();
                }
                sock = null;
                return null;
            }
            finally
            {
                SocketUtilManage.ReclaimSocketUtil(sock);
            }
        }

        /// <summary>
        /// 保存数据到服务器
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <param name="expiry">保存时间 单位 分钟</param>
        /// <returns></returns>
        public bool Set(string key, CachedContent value, int expiry = 24)
        {
            return SetItem("set", key, value, expiry);
        }

        #region 底层操作

        private bool SetItem(string cmdname, string key, CachedContent value, int expiry)
        {

            if (string.IsNullOrWhiteSpace(cmdname) || string.IsNullOrWhiteSpace(key))
            {
                return false;
            }
            // Out-of-range minutes become the maximum: 0 and 5000 both become 1000.
            if (expiry > CacheSettings.MaxKeepMinute || expiry < 1)
                expiry = CacheSettings.MaxKeepMinute;

            SocketUtil sock = SocketUtilManage.GetSocketUtil(_EndPoint);
            if (sock == null)
            {
                return false;
            }
            try
            {
                string result = null;
                //序列化
                MemoryStream ms = new MemoryStream();
                // The envelope itself is serialized again; a null value sends a zero-byte payload.
                if (value != null)
                {
                    System.Runtime.Serialization.Formatters.Binary.BinaryFormatter b = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    b.Serialize(ms, value);
                }
                byte[] messageBytes = ms.ToArray();
                //执行网络操作
                string message = cmdname + " " + key + " " + "8" + " " + (expiry * 60) + " " + messageBytes.Length + "\r\n";

                // The header is "set <key> 8 <seconds> <bytes>"; e.g. 24 minutes and 300 bytes
                // give "set k 8 1440 300", followed by the payload and a CRLF.
                sock.Write(Encoding.UTF8.GetBytes(message));
                sock.Write(messageBytes, 0, messageBytes.Length);
                sock.Write(Encoding.UTF8.GetBytes("\r\n"));
                sock.Flush();

                result = sock.ReadLine();

                if (CacheKeyword.Stored == result)
                {
                    return true;
                }
                if (CacheKeyword.NotStored == result)
                {
                    return false;
                }
                else if (CacheKeyword.NotFound == result)
                {
                    // NOT_FOUND is also treated as success; any other reply falls through to
                    // false.
                    return true;
                }
            }
            catch (IOException)
            {
                // Only IOException is caught; other exceptions propagate after finally returns the
                // connection.
                sock.Close();
                sock = null;
                return false;
            }
            finally
            {
                SocketUtilManage.ReclaimSocketUtil(sock);
            }
            return false;
        }

        private CachedContent LoadItem(SocketUtil sock)
        {
            CachedContent rt = null;
            while (true)
            {
                string line = sock.ReadLine();

                // Reply lines are read until END; each VALUE line has the form "VALUE <key>
                // <flags> <bytes>".
                if (line.StartsWith(CacheKeyword.Value))
                {   //VALUE ksi_user:admin 0 3
                    string[] info = line.Split(' ');
                    var name = info[1];
                    int Flags = int.Parse(info[3], new NumberFormatInfo()); //得到长度位
                    byte[] msg = new byte[Flags];
                    // Reads exactly that many bytes, then discards the CRLF after them before
                    // deserializing.
                    sock.Read(msg);
                    sock.ClearEndOfLine();

                    // If several VALUE blocks arrive, the last one wins; if none arrive, null is
                    // returned.
                    rt = new CachedContent();
                    rt = (CachedContent)new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Deserialize(new MemoryStream(msg));
                }
                else if (CacheKeyword.End == line)
                {
                    break;
                }
            }
            return rt;
        }

        #endregion
    }
}
