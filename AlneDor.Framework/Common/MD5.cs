using System.Security.Cryptography;
using System.Text;

namespace AlneDor.Framework.Common
{
    /// <summary>
    /// MD5 签名
    /// </summary>
    public static class MD5
    {
        /// <summary>
        /// 摘要长度
        /// </summary>
        public enum MD5Length
        {
            L16,
            L32
        }

        /// <summary>
        /// UTF-8 字节的 MD5，小写十六进制；L16 取中间 16 位
        /// </summary>
        public static string Encrypt(string text, MD5Length length)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty));
                var sb = new StringBuilder();
                foreach (byte b in hash)
                    sb.Append(b.ToString("x2"));
                string result = sb.ToString();
                return length == MD5Length.L16 ? result.Substring(8, 16) : result;
            }
        }
    }
}
