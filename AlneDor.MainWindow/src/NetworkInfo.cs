/*
 * Lazily computes and caches the host name, a local IPv4 address and a derived /24-style broadcast
 * address. Each value is stored in a field the first time it is read and recomputed only while
 * that field is still empty. BroadcastIP reads HostIP, which resolves addresses for the cached
 * host name field.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace AlneDor.MainWindow
{
    // 网络地址信息类
    class NetworkInfo
    {
        // 主机名
        private string hostName = string.Empty;
        public string HostName
        {
            get
            {
                if (hostName.Length == 0) hostName = Dns.GetHostName();
                return hostName;
            }
        } // HostName

        // 主机IPV4地址
        private string hostIP = string.Empty;
        public string HostIP
        {
            get
            {
                if (hostIP.Length == 0)
                {
                    // 获取局域网内的IP地址
                    IPAddress ipAddress;
                    // Uses the hostName field directly, so the result depends on whether HostName
                    // has already been read.
                    IPAddress[] ipAddresses = Dns.GetHostAddresses(hostName);
                    for (int i = 0; i < ipAddresses.Length; i++)
                    {
                        ipAddress = ipAddresses[i];
                        hostIP = ipAddress.ToString();
                        if (hostIP.StartsWith("192.168.")) break;
                    }
                }
                return hostIP;
            }
        } // HostIP

        // 广播IP地址
        private string broadcastIP = string.Empty;
        // 获取广播地址
        public string BroadcastIP
        {
            get
            {
                if (broadcastIP.Length == 0)
                {
                    string[] npArray = HostIP.Split(".".ToCharArray());
                    if (npArray.Length == 4)
                        broadcastIP = string.Format("{0}.{1}.{2}.255", npArray[0], npArray[1], npArray[2]);
                }
                return broadcastIP;
            }
        } // BroadcastIP

    } // NetworkInfo
} // AlneDor.MainWindow
