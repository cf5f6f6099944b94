// 代替外部框架 Obmetra.FrameWork7 的配置特性：配置类对应的配置键与说明。
using System;

namespace Obmetra.FrameWork7.Services.Config
{
    /// <summary>
    /// 配置类的配置键
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ConfigKeyAttribute : Attribute
    {
        public ConfigKeyAttribute(string key)
        {
            Key = key;
        }

        /// <summary>
        /// 配置键
        /// </summary>
        public string Key { get; private set; }

        /// <summary>
        /// 配置说明
        /// </summary>
        public string Direction { get; set; }
    }

    /// <summary>
    /// 配置项的显示名
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ConfigPropertyAttribute : Attribute
    {
        public ConfigPropertyAttribute(string name)
        {
            Name = name;
        }

        /// <summary>
        /// 显示名
        /// </summary>
        public string Name { get; private set; }
    }
}
