using System;
using System.Configuration;
using WebBridgeEndpoint;
using Xunit;

// Mono 的 ConfigurationManager 在多个线程同时首次读取时会出错：测试类依次运行
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AlneDor.Tests.Bridge
{
    /// <summary>
    /// 在测试进程里启动桥的服务端（地址取 app.config 的 WebBridgeUrl），代理经它调用服务与数据库
    /// </summary>
    public class BridgeHostFixture : IDisposable
    {
        readonly BridgeHost host;

        public BridgeHostFixture()
        {
            host = new BridgeHost(ConfigurationManager.AppSettings["WebBridgeUrl"]);
            host.Start();
        }

        public void Dispose()
        {
            host.Dispose();
        }
    }

    [CollectionDefinition("Bridge")]
    public class BridgeCollection : ICollectionFixture<BridgeHostFixture>
    {
    }
}
