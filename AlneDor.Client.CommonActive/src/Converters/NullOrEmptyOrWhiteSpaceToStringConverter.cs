/*
 * One-way WPF converter that shows a bound string as it is, or the placeholder "无" when there is
 * nothing to show.
 */
using System;
using System.Windows.Data;

namespace AlneDor.Client.CommonActive.Converters
{
    public class NullOrEmptyOrWhiteSpaceToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only a non-blank string bound to a string target passes. For example, "  " or null
            // becomes "无", and so does any text when targetType is not string.
            if (value is string && !string.IsNullOrEmpty((value as string).Trim()) && !string.IsNullOrWhiteSpace((value as string)) && targetType == typeof(string))
            {
                return value;
            }
            else
            {
                return "无";
            }
        }
        public object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
