using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Threading;
using WebBridgeEndpoint;

namespace WebBridgeHost
{
    /// <summary>
    /// 服务端的启动程序：载入程序目录中的服务，在配置的地址上接收桥的调用
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            foreach (string dll in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
            {
                try { Assembly.LoadFrom(dll); }
                catch (BadImageFormatException) { }
            }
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
