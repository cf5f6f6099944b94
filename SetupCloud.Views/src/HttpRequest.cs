using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace SetupCloud
{
    /// <summary>
    /// 向注册服务提交表单（application/x-www-form-urlencoded），返回应答文本；出错时返回 "failure:错误信息"
    /// </summary>
    public class HttpRequest
    {
        /// <summary>
        /// 表单参数
        /// </summary>
        public Dictionary<string, string> Params = new Dictionary<string, string>();

        public string Response(string url)
        {
            try
            {
                var form = new StringBuilder();
                foreach (var pair in Params)
                    form.AppendFormat("{0}{1}={2}", form.Length > 0 ? "&" : "", Uri.EscapeDataString(pair.Key), Uri.EscapeDataString(pair.Value ?? ""));
                byte[] body = Encoding.UTF8.GetBytes(form.ToString());
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                req.Method = "POST";
                req.ContentType = "application/x-www-form-urlencoded";
                req.ContentLength = body.Length;
                using (Stream stream = req.GetRequestStream())
                    stream.Write(body, 0, body.Length);
                using (var response = (HttpWebResponse)req.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                    return reader.ReadToEnd();
            }
            catch (Exception ex)
            {
                return "failure:" + ex.Message;
            }
        }
    }
}
