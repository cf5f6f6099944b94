using System;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace AlneDor.Utilities
{
    /// <summary>
    /// 通用方法
    /// </summary>
    public static class Common
    {
        private static readonly string[] CnDigits = { "零", "壹", "贰", "叁", "肆", "伍", "陆", "柒", "捌", "玖" };
        private static readonly string[] CnUnits = { "", "拾", "佰", "仟" };
        private static readonly string[] CnSections = { "", "万", "亿", "万亿" };

        /// <summary>
        /// 金额转为中文大写，如 1230.5 得“壹仟贰佰叁拾元伍角”，整数金额以“整”结尾，负数前加“负”
        /// </summary>
        public static string ConvertToCn(decimal money)
        {
            decimal amount = Math.Round(Math.Abs(money), 2, MidpointRounding.AwayFromZero);
            long yuan = (long)decimal.Truncate(amount);
            int cents = (int)((amount - yuan) * 100);
            int jiao = cents / 10, fen = cents % 10;

            var result = new StringBuilder();
            if (yuan > 0)
                result.Append(IntegerToCn(yuan)).Append("元");
            if (jiao > 0)
                result.Append(CnDigits[jiao]).Append("角");
            else if (yuan > 0 && fen > 0)
                result.Append("零");
            if (fen > 0)
                result.Append(CnDigits[fen]).Append("分");
            if (result.Length == 0)
                result.Append("零元");
            if (fen == 0)
                result.Append("整");
            return (money < 0 ? "负" : string.Empty) + result;
        }

        /// <summary>
        /// 正整数的中文大写（不带单位“元”）
        /// </summary>
        private static string IntegerToCn(long number)
        {
            var result = new StringBuilder();
            int section = 0;
            bool needZero = false;
            while (number > 0)
            {
                int part = (int)(number % 10000);
                number /= 10000;
                if (part > 0)
                {
                    string text = SectionToCn(part) + CnSections[section];
                    if (needZero)
                        text += "零";
                    result.Insert(0, text);
                    needZero = part < 1000 && number > 0;
                }
                else if (result.Length > 0)
                {
                    needZero = true;
                }
                section++;
            }
            return result.ToString();
        }

        /// <summary>
        /// 四位以内数字的中文大写，如 1020 得“壹仟零贰拾”
        /// </summary>
        private static string SectionToCn(int part)
        {
            var result = new StringBuilder();
            bool zero = false;
            for (int i = 3; i >= 0; i--)
            {
                int digit = part / (int)Math.Pow(10, i) % 10;
                if (digit == 0)
                {
                    zero = result.Length > 0;
                    continue;
                }
                if (zero)
                    result.Append("零");
                zero = false;
                result.Append(CnDigits[digit]).Append(CnUnits[i]);
            }
            return result.ToString();
        }

        /// <summary>
        /// 是否全为数字（0-9，至少一位）
        /// </summary>
        public static bool IsNumeric(this string value)
        {
            return !string.IsNullOrEmpty(value) && Regex.IsMatch(value, "^[0-9]+$");
        }

        /// <summary>
        /// 是否全为英文字母（至少一位）
        /// </summary>
        public static bool IsChar(this string value)
        {
            return !string.IsNullOrEmpty(value) && Regex.IsMatch(value, "^[A-Za-z]+$");
        }

        /// <summary>
        /// 性别代码转为中文：M 为“男”，F 为“女”，其它为空
        /// </summary>
        public static string GetSex(string sex)
        {
            if (sex == "M")
                return "男";
            if (sex == "F")
                return "女";
            return string.Empty;
        }

        /// <summary>
        /// 按属性名取值，没有此属性时为 null
        /// </summary>
        public static object GetPropertyValue(object obj, string propertyName)
        {
            if (obj == null)
                return null;
            PropertyInfo property = obj.GetType().GetProperty(propertyName);
            return property == null ? null : property.GetValue(obj, null);
        }

        /// <summary>
        /// 按属性名给对象赋值（值按属性类型转换）
        /// </summary>
        public static void SetPropertyValue(object obj, string propertyName, object value)
        {
            PropertyInfo property = obj.GetType().GetProperty(propertyName);
            Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            object converted = value == null || type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type);
            property.SetValue(obj, converted, null);
        }

        /// <summary>
        /// 数字补零到指定位数，如 (3, 2) 得 "03"
        /// </summary>
        public static string NumberFormatToString(int number, int length)
        {
            return number.ToString().PadLeft(length, '0');
        }

        /// <summary>
        /// 由新 Guid 得到一个 19 位的正长整数 ID
        /// </summary>
        public static long GuidToLongID()
        {
            long value = BitConverter.ToInt64(Guid.NewGuid().ToByteArray(), 0) & long.MaxValue;
            return 1000000000000000000L + value % 8000000000000000000L;
        }

        /// <summary>
        /// 两个对象的同名属性是否有不同的值（任一对象为 null 时为 false）
        /// </summary>
        public static bool InfoIsChange<T>(T last, T old)
        {
            if (last == null || old == null)
                return false;
            PropertyInfo[] oldProperties = old.GetType().GetProperties();
            foreach (PropertyInfo lastProperty in last.GetType().GetProperties())
            {
                PropertyInfo oldProperty = oldProperties.FirstOrDefault(p => p.Name == lastProperty.Name);
                if (oldProperty == null || lastProperty.GetIndexParameters().Length > 0)
                    continue;
                if (!Equals(lastProperty.GetValue(last, null), oldProperty.GetValue(old, null)))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 数组中非空的项以逗号连接
        /// </summary>
        public static string FilterArrayToString(string[] values)
        {
            return string.Join(",", values.Where(v => !string.IsNullOrWhiteSpace(v)));
        }

        /// <summary>
        /// 在可视树中找第一个指定类型的子元素（深度优先），没有时为 null
        /// </summary>
        /// <param name="parent">可视元素（WPF 的 DependencyObject）</param>
        public static T FindVisualChild<T>(object parent) where T : class
        {
            var element = parent as System.Windows.DependencyObject;
            if (element == null)
                return null;
            int count = System.Windows.Media.VisualTreeHelper.GetChildrenCount(element);
            for (int i = 0; i < count; i++)
            {
                System.Windows.DependencyObject child = System.Windows.Media.VisualTreeHelper.GetChild(element, i);
                T found = child as T ?? FindVisualChild<T>(child);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
