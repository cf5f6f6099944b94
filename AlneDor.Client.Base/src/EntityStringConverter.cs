using System;
using System.Globalization;
using System.Windows.Data;

namespace AlneDor.Client.Base
{
    /// <summary>
    /// 实体字符串字段与文本框之间的转换：空值显示为空字符串，空文本写回为空字符串
    /// </summary>
    public class EntityStringConverter : IValueConverter
    {
        /// <summary>
        /// 共用实例
        /// </summary>
        public static readonly EntityStringConverter Instance = new EntityStringConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? string.Empty : value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? string.Empty : value.ToString();
        }
    }
}
