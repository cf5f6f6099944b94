/*
 * Reports the machine's host name, a host address and a broadcast address derived from it. Each is
 * computed on first read and cached in a string field once it is non-empty. HostIP resolves the
 * addresses of the cached hostName field, and BroadcastIP is built from HostIP.
 */
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace AlneDor.Client.HuRmSystem
{
    /// <summary>
    /// 获取系统网络通信信息
    /// </summary>
    class NetworkInfo
    {
        /// <summary>
        /// 主机名
        /// </summary>
        private string hostName = string.Empty;

        /// <summary>
        /// 主机IP
        /// </summary>
        private string hostIP = string.Empty;

        /// <summary>
        /// 广播地址
        /// </summary>
        private string broadcastIP = string.Empty;

        /// <summary>
        /// 获取主机名
        /// </summary>
        public string HostName
        {
            get
            {
                if (this.hostName.Length == 0)
                    this.hostName = Dns.GetHostName();

                return this.hostName;
            }
        }

        /// <summary>
        /// 获取主机IP
        /// </summary>
        public string HostIP
        {
            get
            {
                //根据主机名获取主机IP地址
                if (this.hostIP.Length == 0)
                {
                    // This reads the field, not the HostName property, so it holds a name only
                    // after HostName has been read.
                    IPAddress[] arrIPAddr = Dns.GetHostAddresses(this.hostName);
                    foreach (IPAddress ip in arrIPAddr)
                    {
                        this.hostIP = ip.ToString();
                        if (this.hostIP.StartsWith("192.168."))
                            break;
                    }
                }

                return this.hostIP;
            }
        }

        /// <summary>
        /// 获取广播地址
        /// </summary>
        public string BroadcastIP
        {
            get
            {
                //通过IP地址计算获取广播地址
                if (this.broadcastIP.Length == 0)
                {
                    string[] ips = HostIP.Split(".".ToCharArray());
                    if (ips.Length == 4)
                        this.broadcastIP = string.Format("{0}.{1}.{2}.255", ips[0], ips[1], ips[2]);
                }

                return this.broadcastIP;
            }
        }
    }
}
