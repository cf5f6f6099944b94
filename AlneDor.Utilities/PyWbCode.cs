using System.IO;
using System.Text;

namespace AlneDor.Utilities
{
    /// <summary>
    /// 汉字（U+4E00-U+9FA5）的拼音和五笔首码表，取自内嵌资源 PyWbCode.txt：
    /// 第一行为不带声调的拼音音节（逗号分隔），第二行每字两位（Base64 字母）为音节序号，“--”为无读音；
    /// 第三行每字一位为五笔 86 的首码，“-”为无编码。
    /// 拼音取多音字的第一读音，数据来自 MIT 许可的 go-pinyin 字典；五笔首码来自 Debian 的 rime-data-wubi（wubi86）。
    /// </summary>
    internal static class PyWbCode
    {
        private const int First = 0x4E00;
        private const int Last = 0x9FA5;
        private const string Digits = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/";

        private static readonly string[] _syllables;
        private static readonly string _pinyin;
        private static readonly string _wubi;

        static PyWbCode()
        {
            using (Stream stream = typeof(PyWbCode).Assembly.GetManifestResourceStream("AlneDor.Utilities.PyWbCode.txt"))
            using (var reader = new StreamReader(stream, Encoding.ASCII))
            {
                _syllables = reader.ReadLine().Split(',');
                _pinyin = reader.ReadLine();
                _wubi = reader.ReadLine();
            }
        }

        /// <summary>
        /// 是否为表中的汉字
        /// </summary>
        public static bool IsHanzi(char c)
        {
            return c >= First && c <= Last;
        }

        /// <summary>
        /// 汉字的拼音（小写，不带声调），没有时为 null
        /// </summary>
        public static string Pinyin(char c)
        {
            if (!IsHanzi(c))
                return null;
            int i = (c - First) * 2;
            if (_pinyin[i] == '-')
                return null;
            return _syllables[Digits.IndexOf(_pinyin[i]) * 64 + Digits.IndexOf(_pinyin[i + 1])];
        }

        /// <summary>
        /// 汉字的五笔首码（大写），没有时为 '\0'
        /// </summary>
        public static char Wubi(char c)
        {
            if (!IsHanzi(c))
                return '\0';
            char code = _wubi[c - First];
            return code == '-' ? '\0' : code;
        }
    }
}
