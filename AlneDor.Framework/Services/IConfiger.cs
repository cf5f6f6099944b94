using System.Collections.Generic;

namespace AlneDor.Framework.Services
{
    /// <summary>
    /// 配置读取服务
    /// </summary>
    public interface IConfiger
    {
        /// <summary>
        /// 指定 Key 读取配置（JSON 文本）
        /// </summary>
        string Get(string key);

        T Get<T>(string key) where T : class, new();

        List<T> GetMulti<T>(string owner) where T : class, new();

        T GetFirst<T>(string configName) where T : class, new();
    }
}
