using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using AlneDor.Model;

namespace WebBridgeEndpoint
{
    /// <summary>
    /// 把一次接口调用发送到桥的服务端，并取回返回值；服务端的异常在这里以 WebBridgeException 抛出
    /// </summary>
    public class ReQuseter
    {
        public object RequseteWeb(string mapKey, string interfaceName, string methodName, IList<object> args, IList<string> genericArgs, string url)
        {
            var request = new BridgeRequest
            {
                MapKey = mapKey,
                InterfaceName = interfaceName,
                MethodName = methodName,
                Args = args == null ? new List<object>() : args.ToList(),
                GenericArgs = genericArgs == null ? null : genericArgs.ToList()
            };
            var web = (HttpWebRequest)WebRequest.Create(url);
            web.Method = "POST";
            web.ContentType = "application/octet-stream";
            using (var stream = web.GetRequestStream())
                BridgeFormatter.Write(stream, request);
            BridgeResponse response;
            using (var reply = web.GetResponse())
            using (var stream = reply.GetResponseStream())
                response = BridgeFormatter.Read<BridgeResponse>(stream);
            if (response.Error != null)
                throw new WebBridgeException(response.Error);
            for (int i = 0; args != null && response.Args != null && i < args.Count; i++)
                CopyBack(args[i], response.Args[i]);
            return response.Result;
        }

        /// <summary>
        /// 把服务端写入参数的值（如新增行的 ID）抄回调用方的模型对象，列表按序逐个抄回
        /// </summary>
        static void CopyBack(object target, object source)
        {
            if (target is IList list && source is IList sent && list.Count == sent.Count)
                for (int i = 0; i < list.Count; i++)
                    CopyBack(list[i], sent[i]);
            else if (target is BaseModel && source != null && target.GetType() == source.GetType())
                foreach (PropertyInfo property in target.GetType().GetProperties())
                    if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0
                        && (property.PropertyType.IsValueType || property.PropertyType == typeof(string))
                        && !Equals(property.GetValue(target, null), property.GetValue(source, null)))
                        property.SetValue(target, property.GetValue(source, null), null);
        }
    }

    /// <summary>
    /// 服务端执行出错
    /// </summary>
    [Serializable]
    public class WebBridgeException : Exception
    {
        public WebBridgeException(string message) : base(message) { }

        protected WebBridgeException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
