using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace WebBridgeEndpoint
{
    /// <summary>
    /// 一次远程调用：接口全名、方法名（泛型方法带 &lt;T&gt;）、按声明顺序的参数、泛型参数的类型名
    /// </summary>
    [Serializable]
    public class BridgeRequest
    {
        public string MapKey { get; set; }
        public string InterfaceName { get; set; }
        public string MethodName { get; set; }
        public List<object> Args { get; set; }
        public List<string> GenericArgs { get; set; }
    }

    /// <summary>
    /// 调用结果：返回值、调用后的参数（带回服务端写入的新主键等），或服务端异常的信息
    /// </summary>
    [Serializable]
    public class BridgeResponse
    {
        public object Result { get; set; }
        public List<object> Args { get; set; }
        public string Error { get; set; }
    }

    /// <summary>
    /// 桥两端共用的二进制编码（模型类都标记了 [Serializable]）
    /// </summary>
    public static class BridgeFormatter
    {
        public static void Write(Stream stream, object message)
        {
            new BinaryFormatter().Serialize(stream, message);
        }

        public static T Read<T>(Stream stream)
        {
            return (T)new BinaryFormatter().Deserialize(stream);
        }
    }
}
