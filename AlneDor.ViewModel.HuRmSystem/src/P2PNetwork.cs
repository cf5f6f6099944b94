using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// 局域网内各客户端互发文本消息：以UDP广播宣告上线，按主机名（"ALL"为全部）发送文本；
    /// 事件在界面线程上引发
    /// </summary>
    internal class P2PNetwork
    {
        /// <summary>
        /// 消息端口
        /// </summary>
        private const int Port = 18866;

        private const string Online = "Online";
        private const string Text = "Text";

        private readonly NetworkInfo _networkInfo = new NetworkInfo();
        private readonly Dictionary<string, string> _peers = new Dictionary<string, string>();
        private UdpClient _udpClient;

        /// <summary>
        /// 发现新的计算机
        /// </summary>
        public event PeerAddedHandler PeerAdded;

        /// <summary>
        /// 计算机离开（本程序不发下线消息，不会引发）
        /// </summary>
        public event PeerRemovedHandler PeerRemoved;

        /// <summary>
        /// 计算机离开，带IP地址（同上）
        /// </summary>
        public event PeerRemovedHandlerEx PeerRemovedEx;

        /// <summary>
        /// 收到文本消息
        /// </summary>
        public event TextMessageArrivedHandler TextMessageArrived;

        /// <summary>
        /// 开始收消息并广播上线
        /// </summary>
        public void Connent()
        {
            _udpClient = new UdpClient();
            _udpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            _udpClient.Client.Bind(new IPEndPoint(IPAddress.Any, Port));
            _udpClient.EnableBroadcast = true;
            Thread thread = new Thread(Receive) { IsBackground = true };
            thread.Start();
            string broadcastIP = string.IsNullOrEmpty(_networkInfo.HostName) ? string.Empty : _networkInfo.BroadcastIP;
            Send(string.IsNullOrEmpty(broadcastIP) ? IPAddress.Broadcast : IPAddress.Parse(broadcastIP), Online, string.Empty);
        }

        /// <summary>
        /// 发送文本，hostName为"ALL"时发给全部已发现的计算机
        /// </summary>
        public void SendText(string hostName, string message)
        {
            List<string> addresses = new List<string>();
            lock (_peers)
            {
                if (hostName == "ALL")
                    addresses.AddRange(_peers.Values);
                else if (_peers.ContainsKey(hostName))
                    addresses.Add(_peers[hostName]);
            }
            foreach (string address in addresses)
            {
                Send(IPAddress.Parse(address), Text, message);
            }
        }

        private void Send(IPAddress address, string kind, string message)
        {
            byte[] data = Encoding.UTF8.GetBytes(kind + "|" + _networkInfo.HostName + "|" + message);
            _udpClient.Send(data, data.Length, new IPEndPoint(address, Port));
        }

        private void Receive()
        {
            while (true)
            {
                IPEndPoint remote = new IPEndPoint(IPAddress.Any, 0);
                string[] parts;
                try
                {
                    parts = Encoding.UTF8.GetString(_udpClient.Receive(ref remote)).Split(new[] { '|' }, 3);
                }
                catch (SocketException)
                {
                    return;
                }
                if (parts.Length < 3 || parts[1] == _networkInfo.HostName)
                    continue;
                string hostName = parts[1];
                string ipAddress = remote.Address.ToString();
                if (parts[0] == Online)
                {
                    bool isNew;
                    lock (_peers)
                    {
                        isNew = !_peers.ContainsKey(hostName);
                        _peers[hostName] = ipAddress;
                    }
                    if (isNew)
                    {
                        // 回复上线，对方也就发现了本机
                        Send(remote.Address, Online, string.Empty);
                        DispatcherHelper.CheckBeginInvokeOnUI(() => { if (PeerAdded != null) PeerAdded(hostName, ipAddress); });
                    }
                }
                else if (parts[0] == Text)
                {
                    string message = parts[2];
                    DispatcherHelper.CheckBeginInvokeOnUI(() => { if (TextMessageArrived != null) TextMessageArrived(hostName, message); });
                }
            }
        }
    }
}
