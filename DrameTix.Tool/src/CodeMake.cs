/*
 * Builds random strings of lowercase letters and digits, drawing each character independently from
 * a cryptographic random generator held by the instance.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
namespace DrameTix.Tool
{
    /// <summary>
    /// 提供生成验证码功能
    /// </summary>
    public class CodeMake
    {
        /// <summary>
        /// 生产指定马数小写字母和数字的随机字符串
        /// </summary>
        /// <param name="maxNum"></param>
        /// <returns></returns>
        public string LetterAndNum(int maxNum)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < maxNum; i++)
            {
                // Values 0–25 map to 'a'–'z', and 26–35 go through j % 10, so 26 gives '6' and 30
                // gives '0'; each digit is reached exactly once.
                int j = NextIndex(36);
                if (j < 26)
                {
                    sb.Append((char)((ushort)('a') + ((ushort)j % 26)));
                }
                else
                {
                    sb.Append((char)((ushort)('0') + ((ushort)j % 10)));
                }
            }
            return sb.ToString();
        }
        private int NextIndex(int max)
        {
            byte[] buffer = new byte[4];
            random.GetBytes(buffer);
            // Four random bytes form an unsigned integer that is reduced modulo max, giving a
            // value from 0 to max-1.
            return (int)(BitConverter.ToUInt32(buffer, 0) % (uint)max);
        }
        private RNGCryptoServiceProvider random = new RNGCryptoServiceProvider();
    }
}
