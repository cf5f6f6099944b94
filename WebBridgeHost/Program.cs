using System;
using System.Configuration;
using System.Threading;
using WebBridgeEndpoint;

namespace WebBridgeHost
{
    /// <summary>
    /// 服务端的启动程序：在配置的地址上接收桥的调用
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : ConfigurationManager.AppSettings["WebBridgeHostUrl"];
            using (var host = new BridgeHost(prefix))
            {
                host.Start();
                Console.WriteLine("WebBridgeHost listening on " + prefix);
                new ManualResetEvent(false).WaitOne();
            }
        }
    }
}
