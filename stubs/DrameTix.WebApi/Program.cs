// 代替网站平台的 Web API 服务端（070 AlneDor.WebInterface 调用的外部服务器）：启动程序。
using System;
using System.Configuration;
using System.Threading;

namespace DrameTix.WebApi
{
    /// <summary>
    /// 在本机 127.0.0.1 的配置端口上提供 Web API；参数：[端口] [数据文件]
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            int port = int.Parse(args.Length > 0 ? args[0] : ConfigurationManager.AppSettings["Port"]);
            string dataFile = args.Length > 1 ? args[1] : ConfigurationManager.AppSettings["DataFile"];
            using (var host = new WebApiHost(port, new WebApiStore(dataFile)))
            {
                host.Start();
                Console.WriteLine("DrameTix.WebApi listening on http://127.0.0.1:" + port + "/");
                new ManualResetEvent(false).WaitOne();
            }
        }
    }
}
