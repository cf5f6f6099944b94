using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace AlneDor.Utilities
{
    /// <summary>
    /// 居民身份证号的校验和出生日期（供 StringExtension 的身份证扩展方法用；
    /// 界面直接调用的 ValidationHelper 在 AlneDor.Config）
    /// </summary>
    internal static class IdCardHelper
    {
        private static readonly int[] Weights = { 7, 9, 10, 5, 8, 4, 2, 1, 6, 3, 7, 9, 10, 5, 8, 4, 2 };
        private const string CheckCodes = "10X98765432";

        /// <summary>
        /// 是否为正确的居民身份证号：18 位（出生日期有效、校验码正确）或 15 位旧号（出生日期有效）
        /// </summary>
        public static bool IsValid(string idCard)
        {
            if (string.IsNullOrEmpty(idCard))
                return false;
            idCard = idCard.Trim().ToUpper();
            if (idCard.Length == 18)
            {
                if (!Regex.IsMatch(idCard, @"^\d{17}[\dX]$") || GetBirthday(idCard) == DateTime.MinValue)
                    return false;
                int sum = 0;
                for (int i = 0; i < 17; i++)
                    sum += (idCard[i] - '0') * Weights[i];
                return CheckCodes[sum % 11] == idCard[17];
            }
            if (idCard.Length == 15)
                return Regex.IsMatch(idCard, @"^\d{15}$") && GetBirthday(idCard) != DateTime.MinValue;
            return false;
        }

        /// <summary>
        /// 身份证号中的出生日期（18 位取第 7-14 位，15 位取第 7-12 位并补“19”），取不到时为 DateTime.MinValue
        /// </summary>
        public static DateTime GetBirthday(string idCard)
        {
            if (string.IsNullOrEmpty(idCard))
                return DateTime.MinValue;
            idCard = idCard.Trim();
            string text;
            if (idCard.Length == 18)
                text = idCard.Substring(6, 8);
            else if (idCard.Length == 15)
                text = "19" + idCard.Substring(6, 6);
            else
                return DateTime.MinValue;
            DateTime birthday;
            if (!DateTime.TryParseExact(text, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out birthday) || birthday > DateTime.Today)
                return DateTime.MinValue;
            return birthday;
        }
    }
}
