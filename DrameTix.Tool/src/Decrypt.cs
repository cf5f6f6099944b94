/*
 * Reverses Encrypt.Dec by turning a hexadecimal string into bytes, DES-decrypting them with a key
 * that also serves as the IV, and returning the plaintext as UTF-8.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace DrameTix.Tool
{
    /// <summary>
    /// 提供实体的密码加密解密功能
    /// </summary>
    public class Decrypt
    {
        /// <summary>
        /// 解密
        /// </summary>
        public string Dec(string pToDecrypt, string sKey)
        {
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            try
            {
                // Each pair of hex characters becomes one byte in either letter case; an odd
                // trailing character is dropped, and a non-hex pair throws FormatException.
                byte[] inputByteArray = new byte[pToDecrypt.Length / 2];
                for (int x = 0; x < pToDecrypt.Length / 2; x++)
                {
                    int i = (Convert.ToInt32(pToDecrypt.Substring(x * 2, 2), 16));
                    inputByteArray[x] = (byte)i;
                }
                // The ASCII bytes of sKey must be exactly eight long, because DES rejects any
                // other key or IV size.
                des.Key = System.Text.Encoding.ASCII.GetBytes(sKey);
                des.IV = System.Text.Encoding.ASCII.GetBytes(sKey);
                using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                {
                    CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write);
                    cs.Write(inputByteArray, 0, inputByteArray.Length);
                    // Flushing removes the padding, so a wrong key or altered text normally fails
                    // here with a CryptographicException.
                    cs.FlushFinalBlock();
                    return Encoding.UTF8.GetString(ms.ToArray());
                }
            }
            finally
            {
                if (des != null)
                    des.Clear();
            }
        }
    }
}
