/*
 * Reads the local host name, picks one of the host's addresses, and derives a broadcast address
 * from it by replacing the last part with 255. Each value is cached in a field where an empty
 * string means not yet computed.
 */
namespace AlneDor.ViewModel.HuRmSystem
{
    using System;
    using System.Net;
    using System.Net.Sockets;
    using System.Windows;
    using System.Windows.Automation.Peers;

    /// <summary>
    /// 取网卡信息的类
    /// </summary>
    class NetworkInfo
    {

        string hostName = string.Empty;

        public string HostName
        {
            get
            {
                // The name is looked up once and then served from the field.
                if (hostName.Length == 0) hostName = System.Net.Dns.GetHostName();
                return hostName;
            }
        }
        string hostIP = string.Empty;

        public string HostIP
        {
            get
            {
                if (hostIP.Length == 0)
                {
                    IPAddress addr;
                    // Each address overwrites hostIP in turn, so the result is the first one
                    // starting with "192.168.", or otherwise the last one listed.
                    IPAddress[] address = System.Net.Dns.GetHostAddresses(hostName);
                    for (int i = 0; i < address.Length; i++)
                    {
                        addr = address[i];
                        hostIP = addr.ToString();
                        if (hostIP.StartsWith("192.168.")) break;
                    }
                }
                return hostIP;
            }
        }

        string broadcastIP = string.Empty;

        public string BroadcastIP
        {
            get
            {
                if (broadcastIP.Length == 0)
                {
                    string[] s = HostIP.Split(@".".ToCharArray());
                    if (s.Length == 4) broadcastIP = string.Format(@"{0}.{1}.{2}.255", s[0], s[1], s[2]);
                }
                return broadcastIP;
            }
        }

    }

}
