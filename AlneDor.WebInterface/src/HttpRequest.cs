/*
 * Builds a multipart/form-data POST to a configured web endpoint and returns the reply body as
 * text. A static base address is built by Init from system settings and shared by all instances.
 * The constructors call Init only while Success is false, or when reInit is true. Callers set the
 * target method (by constructor or MethodName), fill Params, Files and FileStream, then call
 * Response, which writes every part, adds the hcode/htoken headers and reads the reply. GetHeadres
 * then reads a header from that stored response.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Linq;
using System.IO;
using System.Text;
using AlneDor.Config.Common;

namespace AlneDor.WebInterface
{
    public class HttpRequest
    {
        /// <summary>
        /// Shared by all instances and empty until Init runs, so a url built before Init is only
        /// the method name.
        /// </summary>
        private static string apiAddress = string.Empty;
        /// <summary>
        /// A name-to-value bag. Reading a missing name gives null, because T is constrained to
        /// class. Setting a name overwrites it or adds it.
        /// </summary>
        public class Param<T>
            where T : class
        {
            public T this[string name]
            {
                get
                {
                    if (data.ContainsKey(name))
                    {
                        return data[name];
                    }
                    return default(T);
                }
                set
                {
                    if (data.ContainsKey(name))
                    {
                        data[name] = value;
                        return;
                    }
                    data.Add(name, value);
                }
            }


            private Dictionary<string, T> data = new Dictionary<string, T>();
            public string[] Keys
            {
                get
                {
                    // Returns a copied array, so callers iterate a snapshot of the names.
                    return data.Keys.ToArray();
                }
            }

        }
        public string url;
        public Encoding encoding;
        public Param<string> Params;
        public Param<string> Files;
        public Param<byte[]> FileStream;
        public string Method = "post";
        /// <summary>
        /// Set by Response only after the body has been written. GetHeadres reads the last
        /// successful reply from it.
        /// </summary>
        public HttpWebResponse response;
        /// <summary>
        /// The url without the query text that Response appends, so a second call can strip that
        /// text off again.
        /// </summary>
        private string baseUrl;
        /// <summary>
        /// Static, so once any instance has run Init, later constructors skip it unless reInit is
        /// true.
        /// </summary>
        static bool _Success;
        public static bool Success
        {
            get { return _Success; }
            set { _Success = value; }
        }

        public static string HCode
        {
            get
            {
              string hCode="";
              if (Utils.GetSystemSetting("WebIntfHCode") != null)
              {
                  hCode = Utils.GetSystemSetting("WebIntfHCode").ToString();
              }
              return hCode;
            }
            
        }

        public static string HToken
        {
            get
            {
                string hToken = "";
                if (Utils.GetSystemSetting("WebIntfHToken") != null)
                {
                    hToken = Utils.GetSystemSetting("WebIntfHToken").ToString();
                }
                return hToken;
            }
           
        }
        public static string Host
        {
            get
            {
                string host = "";
                if (Utils.GetSystemSetting("WebIntfHost") != null)
                {
                    host = Utils.GetSystemSetting("WebIntfHost").ToString();
                }
                return host;
            }
           
        }

        public static int Port
        {
            get
            {
                // Defaults to 80 when the setting is absent. A non-numeric setting makes int.Parse
                // throw FormatException.
                int port = 80;
                if (Utils.GetSystemSetting("WebIntfPort") != null)
                {
                    port = int.Parse(Utils.GetSystemSetting("WebIntfPort").ToString());
                }
                return port;
            }
            
        }

        /// <summary>
        /// Write-only. It also replaces all three collections and the encoding, so anything added
        /// before setting it is lost.
        /// </summary>
        public string MethodName
        {
            set
            {
                url = apiAddress + value;
                Params = new Param<string>();
                Files = new Param<string>();
                FileStream = new Param<byte[]>();
                encoding = Encoding.UTF8;
            }
        }

        public HttpRequest()
        {
            if (!Success)
            {
                // This constructor leaves url and the collections unset, so MethodName must be
                // assigned before Response; otherwise Response returns a failure string.
                Init(HCode, HToken, Host, Port);
            }
        }

        public HttpRequest(string method, bool reInit = false)
        {
            if (!Success || reInit)
            {
                Init(HCode, HToken, Host, Port);
            }
            url = apiAddress + method;
            Params = new Param<string>();
            Files = new Param<string>();
            FileStream = new Param<byte[]>();
            encoding = Encoding.UTF8;
        }

        public static void Init(string hcode, string htoken, string host, int port)
        {
            if (port == 80)
            {
                apiAddress = string.Format("http://{0}/", host);
            }
            else
            {
                apiAddress = string.Format("http://{0}:{1}/", host, port);
            }
            Success = true;
        }


        public string Response()
        {
            try
            {
                // The boundary is the current tick count in hex, appended to a run of dashes.
                string boundary = "---------------------------" + DateTime.Now.Ticks.ToString("x");
                // Each boundary starts with CRLF, which also ends the previous part's content, so
                // parts need no trailing CRLF of their own.
                byte[] beginBoundary = Encoding.ASCII.GetBytes("\r\n--" + boundary + "\r\n");
                byte[] endBoundary = Encoding.ASCII.GetBytes("\r\n--" + boundary + "--\r\n");
                // If an earlier call appended the query text, post to the bare address again.
                if (baseUrl != null && url.StartsWith(baseUrl + "?"))
                {
                    url = baseUrl;
                }
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                req.ContentType = "multipart/form-data; boundary=" + boundary;
                req.Method = "POST";
                req.KeepAlive = true;
                // The headers are read from settings on every call, not taken from Init's
                // arguments.
                req.Headers.Add("hcode", HCode);
                req.Headers.Add("htoken", HToken);
                StringBuilder sb = new StringBuilder();
                using (Stream reqStream = req.GetRequestStream())
                {
                    string paramFormat = "Content-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}";
                    foreach (var key in Params.Keys)
                    {
                        reqStream.Write(beginBoundary, 0, beginBoundary.Length);
                        string paramsTmp = string.Format(paramFormat, key, Params[key]);
                        byte[] paramsTmpBytes = encoding.GetBytes(paramsTmp);
                        reqStream.Write(paramsTmpBytes, 0, paramsTmpBytes.Length);
                        // Collects unencoded key=value& pairs, which are used only to rewrite url
                        // after sending.
                        sb.AppendFormat("{0}={1}&", key, Params[key]);
                    }
                    string fileFormat = "Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\nContent-Type: application/octet-stream\r\n\r\n";
                    foreach (var key in Files.Keys)
                    {
                        reqStream.Write(beginBoundary, 0, beginBoundary.Length);
                        string fileTmp = string.Format(fileFormat, key, Path.GetFileName(Files[key].ToString()));
                        byte[] fileTmpBytes = encoding.GetBytes(fileTmp);
                        reqStream.Write(fileTmpBytes, 0, fileTmpBytes.Length);
                        // Reads the whole file into memory. A missing file throws here and ends as
                        // a failure string.
                        using (FileStream fs = new FileStream(Files[key].ToString(), FileMode.Open))
                        {
                            byte[] fileBytes = new byte[fs.Length];
                            fs.Read(fileBytes, 0, fileBytes.Length);
                            reqStream.Write(fileBytes, 0, fileBytes.Length);
                        }
                    }
                    foreach (var key in FileStream.Keys)
                    {
                        reqStream.Write(beginBoundary, 0, beginBoundary.Length);
                        // In-memory parts all carry the same fixed filename text.
                        string fileTmp = string.Format(fileFormat, key, "xxxx");
                        byte[] fileTmpBytes = encoding.GetBytes(fileTmp);
                        reqStream.Write(fileTmpBytes, 0, fileTmpBytes.Length);
                        byte[] fileBytes = FileStream[key];
                        // A null entry still sends the part's headers, with an empty body.
                        if (fileBytes != null) reqStream.Write(fileBytes, 0, fileBytes.Length);
                    }
                    reqStream.Write(endBoundary, 0, endBoundary.Length);
                }
                // For example, Params a=1 and b=2 give sb "a=1&b=2&", and url becomes
                // ".../m?a=1&b=2" with the last & trimmed. The request already sent used the bare
                // url.
                if (sb.Length > 0)
                {
                    baseUrl = url;
                    url = url + "?" + sb.ToString().Substring(0, sb.ToString().Length - 1);
                }
                // An error status makes GetResponse throw, and response keeps its previous value.
                response = (HttpWebResponse)req.GetResponse();
                using (StreamReader sr = new StreamReader(response.GetResponseStream()))
                {
                    return sr.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                // Errors are returned, not thrown, so callers must check for the "failure:"
                // prefix.
                return "failure:" + ex.Message;
            }
        }

        public string GetHeadres(string key)
        {
            // Null when no response exists yet or the header is absent.
            string Errorvalue = response == null ? null : response.Headers[key];
            if (Errorvalue == null)
            {
                return null;
            }

            // Keeps the low 8 bits of each char as one byte, then decodes those bytes as UTF-8, so
            // a header read one byte per char comes back as its UTF-8 text.
            byte[] tempBytes = new byte[Errorvalue.Length];
            for (int i = 0; i < Errorvalue.Length; i++)
            {
                tempBytes[i] = (byte)Errorvalue[i];
            }

            return Encoding.GetEncoding("utf-8").GetString(tempBytes);

        }
    }
}
