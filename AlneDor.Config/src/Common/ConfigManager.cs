using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace AlneDor.Config.Common
{
    /// <summary>
    /// 本机配置表：按名称存取的一组配置项（如各发票类型的当前发票号），缺少的项取用时新建
    /// </summary>
    [Serializable]
    public class ConfigurationList<T> : Dictionary<string, T> where T : new()
    {
        public new T this[string key]
        {
            get
            {
                T value;
                if (!TryGetValue(key, out value))
                {
                    value = new T();
                    base[key] = value;
                }
                return value;
            }
            set { base[key] = value; }
        }
    }

    /// <summary>
    /// 本机配置表的读写：每个配置名（如 "GLOBAL.CurrInvoInfo"）存为程序目录下 Config\配置名.json
    /// </summary>
    public static class ConfigManager<T> where T : new()
    {
        private static string PathOf(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config", name + ".json");
        }

        /// <summary>读配置表；还没有保存过时为 null</summary>
        public static ConfigurationList<T> GetList(string name)
        {
            string path = PathOf(name);
            if (!File.Exists(path)) return null;
            return JsonConvert.DeserializeObject<ConfigurationList<T>>(File.ReadAllText(path)) ?? new ConfigurationList<T>();
        }

        /// <summary>保存配置表（整表覆盖）</summary>
        public static void SaveList(string name, ConfigurationList<T> list)
        {
            string path = PathOf(name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonConvert.SerializeObject(list ?? new ConfigurationList<T>(), Formatting.Indented));
        }
    }
}
