using System;

namespace AlneDor.Utilities
{
    /// <summary>
    /// 字符串与数值转换的扩展方法
    /// </summary>
    public static class StringExtension
    {
        /// <summary>
        /// 转为字符串，null 为空串
        /// </summary>
        public static string ToStr(this object value)
        {
            return value == null ? string.Empty : value.ToString();
        }

        /// <summary>
        /// 转为整数，不是整数时为 0
        /// </summary>
        public static int ToInt32(this string value)
        {
            int result;
            return int.TryParse(value, out result) ? result : 0;
        }

        /// <summary>
        /// 是否为 null 或空串
        /// </summary>
        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// 是否为 null、空串或只有空白
        /// </summary>
        public static bool IsNullOrWhitespace(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }

        /// <summary>
        /// 按名称（或数值）取枚举项
        /// </summary>
        public static T GetEnumItem<T>(this string value) where T : struct
        {
            return (T)Enum.Parse(typeof(T), value, true);
        }

        /// <summary>
        /// 由身份证号取出生日期，号码不对时为 DateTime.MinValue
        /// </summary>
        public static DateTime GetBirthdayByIdCard(this string idCard)
        {
            return IdCardHelper.GetBirthday(idCard);
        }

        /// <summary>
        /// 身份证号是否正确，且其中的出生日期与给定日期相同
        /// </summary>
        public static bool ValidateIdCard(this string idCard, DateTime birthDate)
        {
            return IdCardHelper.IsValid(idCard) && IdCardHelper.GetBirthday(idCard) == birthDate.Date;
        }
    }
}
