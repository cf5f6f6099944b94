using System.IO;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;

namespace AlneDor.Utilities
{
    /// <summary>
    /// 调用客户端接口：参数以 JSON 用 POST 发往接口地址，应答的 JSON 读为 Result
    /// </summary>
    public class ConvertClientAPIResult
    {
        public ConvertClientAPIResult(string apiUrl, object parameter)
        {
            var serializer = new JavaScriptSerializer();
            var request = (HttpWebRequest)WebRequest.Create(apiUrl);
            request.Method = "POST";
            request.ContentType = "application/json;charset=utf-8";
            byte[] body = Encoding.UTF8.GetBytes(serializer.Serialize(parameter));
            request.ContentLength = body.Length;
            using (Stream stream = request.GetRequestStream())
                stream.Write(body, 0, body.Length);
            using (var response = (HttpWebResponse)request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                Result = serializer.Deserialize<ClientAPIResult>(reader.ReadToEnd());
        }

        /// <summary>
        /// 接口的应答
        /// </summary>
        public ClientAPIResult Result { get; private set; }
    }

    /// <summary>
    /// 客户端接口的应答：是否成功、提示信息和数据
    /// </summary>
    public class ClientAPIResult
    {
        /// <summary>
        /// 是否成功
        /// </summary>
        public bool State { get; set; }

        /// <summary>
        /// 提示信息
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// 返回的数据
        /// </summary>
        public object Data { get; set; }
    }
}
