// 代替网站平台的 Web API 服务端（070 AlneDor.WebInterface 调用的外部服务器）：HTTP 接收与表单解析。
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace DrameTix.WebApi
{
    /// <summary>
    /// 接收 "控制器/方法" 形式的 POST（multipart/form-data），交给 WebApiStore 处理，以文本作答
    /// </summary>
    public class WebApiHost : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly WebApiStore store;

        public WebApiHost(int port, WebApiStore store)
        {
            this.store = store;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public void Start()
        {
            listener.Start();
            new Thread(Listen) { IsBackground = true, Name = "DrameTix.WebApi" }.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (HttpListenerException) { return; }
                catch (ObjectDisposedException) { return; }
                ThreadPool.QueueUserWorkItem(_ => Reply(context));
            }
        }

        void Reply(HttpListenerContext context)
        {
            string text;
            try
            {
                WebForm form = WebForm.Read(context.Request);
                form.HCode = context.Request.Headers["hcode"];
                form.BaseUrl = "http://" + context.Request.Url.Authority + "/";
                text = store.Handle(context.Request.Url.AbsolutePath.Trim('/'), form);
            }
            catch (Exception ex)
            {
                text = "failure:" + ex.Message;
                Console.Error.WriteLine("DrameTix.WebApi " + ex);
            }
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(text);
                context.Response.ContentType = "text/plain; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("DrameTix.WebApi reply " + ex.Message);
            }
        }
    }

    /// <summary>
    /// 一次调用的表单：文本参数与文件
    /// </summary>
    public class WebForm
    {
        public readonly Dictionary<string, string> Params = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public readonly Dictionary<string, KeyValuePair<string, byte[]>> Files = new Dictionary<string, KeyValuePair<string, byte[]>>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// 调用方（医院）代码，取自请求头 hcode
        /// </summary>
        public string HCode;
        /// <summary>
        /// 本服务地址，用于生成链接
        /// </summary>
        public string BaseUrl;

        /// <summary>
        /// 文本参数，没有时为空串
        /// </summary>
        public string this[string name]
        {
            get { string value; return Params.TryGetValue(name, out value) ? value : string.Empty; }
        }

        /// <summary>
        /// 整数参数，没有或不是整数时为 0
        /// </summary>
        public int Int(string name)
        {
            int value;
            int.TryParse(this[name], out value);
            return value;
        }

        /// <summary>
        /// 读 multipart/form-data 请求体
        /// </summary>
        public static WebForm Read(HttpListenerRequest request)
        {
            var form = new WebForm();
            string type = request.ContentType ?? string.Empty;
            int at = type.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
            if (at < 0)
                return form;
            byte[] body;
            using (var ms = new MemoryStream())
            {
                request.InputStream.CopyTo(ms);
                body = ms.ToArray();
            }
            byte[] separator = Encoding.ASCII.GetBytes("--" + type.Substring(at + 9).Trim('"'));
            int start = IndexOf(body, separator, 0);
            while (start >= 0)
            {
                start += separator.Length;
                if (start + 1 < body.Length && body[start] == '-' && body[start + 1] == '-')
                    break;
                int next = IndexOf(body, separator, start);
                if (next < 0)
                    break;
                int headEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), start);
                if (headEnd > 0 && headEnd < next)
                {
                    string head = Encoding.UTF8.GetString(body, start, headEnd - start);
                    int dataStart = headEnd + 4, dataEnd = next - 2;
                    byte[] data = new byte[Math.Max(0, dataEnd - dataStart)];
                    Array.Copy(body, dataStart, data, 0, data.Length);
                    string name = Attribute(head, "name"), fileName = Attribute(head, "filename");
                    if (fileName == null)
                        form.Params[name] = Encoding.UTF8.GetString(data);
                    else
                        form.Files[name] = new KeyValuePair<string, byte[]>(fileName, data);
                }
                start = next;
            }
            return form;
        }

        static string Attribute(string head, string key)
        {
            string mark = " " + key + "=\"";
            int at = head.IndexOf(mark, StringComparison.OrdinalIgnoreCase);
            if (at < 0)
                return null;
            at += mark.Length;
            return head.Substring(at, head.IndexOf('"', at) - at);
        }

        static int IndexOf(byte[] data, byte[] pattern, int from)
        {
            for (int i = from; i <= data.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j])
                    j++;
                if (j == pattern.Length)
                    return i;
            }
            return -1;
        }
    }
}
