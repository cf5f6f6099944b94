using System;
using System.Configuration;

namespace WebBridgeEndpoint
{
    /// <summary>
    /// 代理基类：ApiTypeMap.MapConfigKey 是配置中服务地址列表的键，GetOneUrl 每次调用从中选一个地址
    /// </summary>
    public abstract class ProxyBase
    {
        static readonly Random random = new Random();

        public ApiTypeMap ApiTypeMap { get; } = new ApiTypeMap();

        public ReQuseter TheReQuseter { get; } = new ReQuseter();

        public string GetOneUrl()
        {
            string urls = ConfigurationManager.AppSettings[ApiTypeMap.MapConfigKey];
            if (string.IsNullOrWhiteSpace(urls))
                throw new ConfigurationErrorsException("配置项 " + ApiTypeMap.MapConfigKey + " 没有服务地址");
            string[] list = urls.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries);
            lock (random)
                return list[random.Next(list.Length)].Trim();
        }
    }

    /// <summary>
    /// 接口与服务地址的映射配置
    /// </summary>
    public class ApiTypeMap
    {
        public string MapConfigKey { get; set; } = "WebBridgeUrl";
    }
}
