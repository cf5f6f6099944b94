using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Threading;
using System.Web.Hosting;

namespace AlneDor.ApiServiceWeb.Host
{
    /// <summary>
    /// 网络服务的 HTTP 宿主：以本程序所在 bin/ 的上级目录（.asmx 与 web.config 所在）为网站根目录，
    /// 在 ApiServiceWebUrl 上接收请求，交给 ASP.NET 处理（做 xsp4 的事）
    /// </summary>
    public static class Program
    {
        static void Main()
        {
            string url = ConfigurationManager.AppSettings["ApiServiceWebUrl"];
            string root = Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\')).FullName;
            AspNetHost host = (AspNetHost)ApplicationHost.CreateApplicationHost(typeof(AspNetHost), "/", root);

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            Console.WriteLine("Listening on " + url + ", root " + root);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(state =>
                {
                    // 客户端断了连接等只丢这一个请求，不让宿主进程退出
                    try { Serve(host, context); }
                    catch (Exception ex)
                    {
                        Console.Error.WriteLine(ex);
                        try { context.Response.Abort(); } catch (Exception) { }
                    }
                });
            }
        }

        /// <summary>
        /// 把一个请求交给 ASP.NET，写回其应答
        /// </summary>
        static void Serve(AspNetHost host, HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            WebRequestData data = new WebRequestData
            {
                Verb = request.HttpMethod,
                Path = request.Url.AbsolutePath,
                Query = request.Url.Query.TrimStart('?'),
                RemoteAddress = request.RemoteEndPoint.Address.ToString(),
                ServerName = request.Url.Host,
                LocalPort = request.Url.Port
            };
            // 请求体已整个读出：按其长度交给 ASP.NET（分块传送的请求没有 Content-Length）
            foreach (string name in request.Headers.AllKeys)
                if (!string.Equals(name, "Transfer-Encoding", StringComparison.OrdinalIgnoreCase) && !string.Equals(name, "Content-Length", StringComparison.OrdinalIgnoreCase))
                    data.Headers.Add(new[] { name, request.Headers[name] });
            using (MemoryStream body = new MemoryStream())
            {
                request.InputStream.CopyTo(body);
                data.Body = body.ToArray();
            }
            data.Headers.Add(new[] { "Content-Length", data.Body.Length.ToString() });

            WebResponseData answer = host.Process(data);

            HttpListenerResponse response = context.Response;
            response.StatusCode = answer.Status;
            foreach (string[] header in answer.Headers)
            {
                if (string.Equals(header[0], "Content-Length", StringComparison.OrdinalIgnoreCase)) continue;
                if (string.Equals(header[0], "Content-Type", StringComparison.OrdinalIgnoreCase)) response.ContentType = header[1];
                else response.AddHeader(header[0], header[1]);
            }
            response.ContentLength64 = answer.Body.Length;
            response.OutputStream.Write(answer.Body, 0, answer.Body.Length);
            response.Close();
        }
    }
}
