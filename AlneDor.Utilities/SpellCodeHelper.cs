using System.Text;

namespace AlneDor.Utilities
{
    /// <summary>
    /// 汉字拼音
    /// </summary>
    public static class SpellCodeHelper
    {
        /// <summary>
        /// 拼音首字母（大写）：每个汉字取拼音首字母，字母和数字原样保留（大写），其它字符略去
        /// </summary>
        public static string GetFirstPYLetter(string text)
        {
            var code = new StringBuilder();
            if (string.IsNullOrEmpty(text))
                return string.Empty;
            foreach (char c in text)
            {
                string pinyin = PyWbCode.Pinyin(c);
                if (pinyin != null)
                    code.Append(char.ToUpper(pinyin[0]));
                else if (c < 128 && char.IsLetterOrDigit(c))
                    code.Append(char.ToUpper(c));
            }
            return code.ToString();
        }

        /// <summary>
        /// 全拼（小写，不带声调）：每个汉字取完整拼音，字母和数字原样保留，其它字符略去
        /// </summary>
        public static string GetAllPYLetters(string text)
        {
            var code = new StringBuilder();
            if (string.IsNullOrEmpty(text))
                return string.Empty;
            foreach (char c in text)
            {
                string pinyin = PyWbCode.Pinyin(c);
                if (pinyin != null)
                    code.Append(pinyin);
                else if (c < 128 && char.IsLetterOrDigit(c))
                    code.Append(c);
            }
            return code.ToString();
        }
    }
}
