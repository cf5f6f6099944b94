using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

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
            return response.Result;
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
