using System.Security.Cryptography;
using System.Text;

namespace AlneDor.Framework.Services.Utility
{
    /// <summary>
    /// 加密
    /// </summary>
    public static class Security
    {
        /// <summary>
        /// MD5 加密：UTF-8 字节的摘要，32 位大写十六进制
        /// </summary>
        public static string MD5_Encrypt(string text)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty));
                var sb = new StringBuilder();
                foreach (byte b in hash)
                    sb.Append(b.ToString("X2"));
                return sb.ToString();
            }
        }
    }
}
