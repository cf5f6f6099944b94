/*
 * DES-encrypts UTF-8 text into an uppercase hexadecimal string that Decrypt.Dec reads back, and
 * computes MD5 digests through the forms-authentication helper.
 */
using System.Linq;
using System.Text;
using System.Web.Security;
using System.Security.Cryptography;
using System.IO;

namespace DrameTix.Tool
{
    /// <summary>
    /// 提供实体的密码加密解密功能
    /// </summary>
    public class Encrypt
    {
        /// <summary>
        /// DES加密
        /// </summary>
        public string Dec(string pToEncrypt, string sKey)
        {
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            byte[] inputByteArray = Encoding.UTF8.GetBytes(pToEncrypt);
            // Both the key and the IV are the ASCII bytes of sKey, which must be eight bytes long;
            // Decrypt.Dec has to be given the same key.
            des.Key = System.Text.Encoding.ASCII.GetBytes(sKey);
            des.IV = System.Text.Encoding.ASCII.GetBytes(sKey);
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            ICryptoTransform encryptor = des.CreateEncryptor();
            CryptoStream cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            // With the default padding, one to eight bytes are added to reach a multiple of eight,
            // so "hello" (5 bytes) becomes 8 bytes, or 16 hex characters.
            cs.FlushFinalBlock();
            StringBuilder ret = new StringBuilder();
            foreach (byte b in ms.ToArray())
            {
                // Each byte is written as two uppercase hex digits, which is the pairing
                // Decrypt.Dec parses.
                ret.AppendFormat("{0:X2}", b);
            }
            cs.Close();
            encryptor.Dispose();
            des.Clear();
            return ret.ToString();
        }
        /// <summary>
        /// MD5加密算法
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string MD5(string str)
        {
            string cl = str;
            string pwd = "";
            // Null or empty input returns an empty string instead of a hash; any other input
            // returns the digest as a 32-character hexadecimal string.
            if (!string.IsNullOrEmpty(str))
            {
                pwd = FormsAuthentication.HashPasswordForStoringInConfigFile(cl, "MD5"); //加密Password
            }
            return pwd;
        }
    }
}
