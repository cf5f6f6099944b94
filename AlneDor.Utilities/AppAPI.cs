using System.IO;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;
using AlneDor.Model.Parameter;

namespace AlneDor.Utilities
{
    /// <summary>
    /// 向 Web 应用发起请求
    /// </summary>
    public static class AppAPI
    {
        /// <summary>
        /// 以 POST 发送 JSON（UTF-8），应答的 JSON 读为 ReturnResult（resultCode、errCode、source）
        /// </summary>
        public static ReturnResult Post(string url, string jsonData)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "application/json;charset=utf-8";
            byte[] body = Encoding.UTF8.GetBytes(jsonData ?? string.Empty);
            request.ContentLength = body.Length;
            using (Stream stream = request.GetRequestStream())
                stream.Write(body, 0, body.Length);
            using (var response = (HttpWebResponse)request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                return new JavaScriptSerializer().Deserialize<ReturnResult>(reader.ReadToEnd());
        }
    }
}
