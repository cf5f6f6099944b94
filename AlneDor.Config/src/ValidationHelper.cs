using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace AlneDor.Config
{
    /// <summary>
    /// 数据校验
    /// </summary>
    public static class ValidationHelper
    {
        private static readonly int[] Weights = { 7, 9, 10, 5, 8, 4, 2, 1, 6, 3, 7, 9, 10, 5, 8, 4, 2 };
        private const string CheckCodes = "10X98765432";

        /// <summary>
        /// 是否有效的居民身份证号：18位（出生日期有效、校验码正确）或15位旧号（出生日期有效）
        /// </summary>
        public static bool IsIDCard(string idCard)
        {
            if (string.IsNullOrEmpty(idCard))
                return false;
            idCard = idCard.Trim().ToUpper();
            DateTime birthday;
            if (idCard.Length == 18)
            {
                if (!Regex.IsMatch(idCard, @"^\d{17}[\dX]$")
                    || !DateTime.TryParseExact(idCard.Substring(6, 8), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out birthday))
                    return false;
                int sum = 0;
                for (int i = 0; i < 17; i++)
                    sum += (idCard[i] - '0') * Weights[i];
                return CheckCodes[sum % 11] == idCard[17];
            }
            if (idCard.Length == 15)
                return Regex.IsMatch(idCard, @"^\d{15}$")
                    && DateTime.TryParseExact("19" + idCard.Substring(6, 6), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out birthday);
            return false;
        }
    }
}
