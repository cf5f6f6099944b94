using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace AlneDor.ApiServiceWeb.Host
{
    /// <summary>
    /// 请求：方法、路径、查询串、请求头、请求体
    /// </summary>
    [Serializable]
    public class WebRequestData
    {
        public string Verb { get; set; }
        public string Path { get; set; }
        public string Query { get; set; }
        public string RemoteAddress { get; set; }
        public string ServerName { get; set; }
        public int LocalPort { get; set; }
        public List<string[]> Headers { get; } = new List<string[]>();
        public byte[] Body { get; set; }
    }

    /// <summary>
    /// 应答：状态码、应答头、应答体
    /// </summary>
    [Serializable]
    public class WebResponseData
    {
        public int Status { get; set; } = 200;
        public List<string[]> Headers { get; } = new List<string[]>();
        public byte[] Body { get; set; }
    }

    /// <summary>
    /// 运行在 ASP.NET 应用程序域中，逐个处理请求
    /// </summary>
    public class AspNetHost : MarshalByRefObject
    {
        public WebResponseData Process(WebRequestData request)
        {
            ListenerWorkerRequest worker = new ListenerWorkerRequest(request);
            HttpRuntime.ProcessRequest(worker);
            return worker.WaitResponse();
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }

    /// <summary>
    /// 由请求数据构成的 ASP.NET 工作请求，应答收集到 WebResponseData
    /// </summary>
    class ListenerWorkerRequest : SimpleWorkerRequest
    {
        readonly WebRequestData request;
        readonly WebResponseData response = new WebResponseData();
        readonly MemoryStream body = new MemoryStream();
        readonly ManualResetEvent ended = new ManualResetEvent(false);

        public ListenerWorkerRequest(WebRequestData request)
            : base(request.Path.TrimStart('/'), request.Query, TextWriter.Null)
        {
            this.request = request;
        }

        public WebResponseData WaitResponse()
        {
            ended.WaitOne();
            response.Body = body.ToArray();
            return response;
        }

        string Header(string name)
        {
            string[] header = request.Headers.Find(h => string.Equals(h[0], name, StringComparison.OrdinalIgnoreCase));
            return header == null ? null : header[1];
        }

        public override string GetHttpVerbName() { return request.Verb; }
        public override string GetRemoteAddress() { return request.RemoteAddress; }
        public override string GetServerName() { return request.ServerName; }
        public override int GetLocalPort() { return request.LocalPort; }
        public override string GetKnownRequestHeader(int index) { return Header(GetKnownRequestHeaderName(index)); }
        public override string GetUnknownRequestHeader(string name) { return Header(name); }

        public override string[][] GetUnknownRequestHeaders()
        {
            return request.Headers.FindAll(h => GetKnownRequestHeaderIndex(h[0]) < 0).ToArray();
        }

        public override byte[] GetPreloadedEntityBody() { return request.Body; }
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }
        public override int ReadEntityBody(byte[] buffer, int size) { return 0; }

        public override void SendStatus(int statusCode, string statusDescription) { response.Status = statusCode; }
        public override void SendKnownResponseHeader(int index, string value) { response.Headers.Add(new[] { GetKnownResponseHeaderName(index), value }); }
        public override void SendUnknownResponseHeader(string name, string value) { response.Headers.Add(new[] { name, value }); }
        public override void SendResponseFromMemory(byte[] data, int length) { body.Write(data, 0, length); }
        public override void FlushResponse(bool finalFlush) { }
        public override void EndOfRequest() { ended.Set(); }
    }
}
