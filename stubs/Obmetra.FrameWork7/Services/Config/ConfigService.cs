// 代替外部框架 Obmetra.FrameWork7 的配置服务：配置类的各属性取自配置文件 appSettings 中“配置键.属性名”的值。
using System;
using System.Configuration;
using System.Reflection;

namespace Obmetra.FrameWork7.Services.Config
{
    /// <summary>
    /// 配置读取
    /// </summary>
    public static class ConfigService
    {
        /// <summary>
        /// 读取带 ConfigKey 特性的配置类；没有配置的属性保持默认值
        /// </summary>
        public static T Get<T>() where T : new()
        {
            T config = new T();
            ConfigKeyAttribute key = typeof(T).GetCustomAttribute<ConfigKeyAttribute>();
            foreach (PropertyInfo property in typeof(T).GetProperties())
            {
                string value = ConfigurationManager.AppSettings[key.Key + "." + property.Name];
                if (value != null && property.CanWrite)
                    property.SetValue(config, Convert.ChangeType(value, property.PropertyType), null);
            }
            return config;
        }
    }
}
