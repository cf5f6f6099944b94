using System.Text;

namespace AlneDor.Utilities
{
    /// <summary>
    /// 拼音码、五笔码（检索用的简码：每字取首字母，最多六位）
    /// </summary>
    public static class PyWbHelper
    {
        /// <summary>
        /// 简码位数
        /// </summary>
        private const int CodeLength = 6;

        /// <summary>
        /// 拼音简码：汉字取拼音首字母，字母和数字原样保留（大写），其它字符略去，最多六位
        /// </summary>
        public static string SixBitPYCode(string text)
        {
            return MakeCode(text, c =>
            {
                string pinyin = PyWbCode.Pinyin(c);
                return pinyin == null ? '\0' : char.ToUpper(pinyin[0]);
            });
        }

        /// <summary>
        /// 五笔简码：汉字取五笔首码，字母和数字原样保留（大写），其它字符略去，最多六位
        /// </summary>
        public static string SixBitWBCode(string text)
        {
            return MakeCode(text, PyWbCode.Wubi);
        }

        private static string MakeCode(string text, System.Func<char, char> hanziCode)
        {
            var code = new StringBuilder();
            if (string.IsNullOrEmpty(text))
                return string.Empty;
            foreach (char c in text)
            {
                if (code.Length >= CodeLength)
                    break;
                char letter = PyWbCode.IsHanzi(c) ? hanziCode(c) : (c < 128 && char.IsLetterOrDigit(c) ? char.ToUpper(c) : '\0');
                if (letter != '\0')
                    code.Append(letter);
            }
            return code.ToString();
        }
    }
}
