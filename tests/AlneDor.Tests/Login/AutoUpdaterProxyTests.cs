using Proxy_AlneDor.IServices.Login;
using Xunit;

namespace AlneDor.Tests.Login
{
    /// <summary>
    /// 升级检查：经代理与桥调用自动更新服务（AutoUpdaterServices）
    /// </summary>
    [Collection("Bridge")]
    public class AutoUpdaterProxyTests
    {
        readonly ProxyFor_IAutoUpdaterServices proxy = new ProxyFor_IAutoUpdaterServices();

        [Fact]
        public void AnUnknownCustomerGetsNoUpdate()
        {
            Assert.Empty(proxy.GetUpdateVersion("pc1", "guid1", -1));
        }
    }
}
