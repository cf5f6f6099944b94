using System;
using System.Configuration;
using WebBridgeEndpoint;
using Xunit;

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
