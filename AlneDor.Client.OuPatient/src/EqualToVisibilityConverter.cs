/*
 * Compares two bound ints and picks a Visibility from the converter parameter. The parameter is a
 * string split on '|': the first part applies when the ints are equal and the second when they
 * differ. Part names match case-insensitively, and a missing or unrecognised part falls back to
 * Visible for equal values and Hidden for unequal ones.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 传入两值比较是否相等，返回可见性Visibility
    /// </summary>
    public class EqualToVisibilityConverter : IMultiValueConverter
    {
        private Visibility GetResult(Visibility defaultValue, string expectedValue)
        {
            Visibility vb = defaultValue;
            switch (expectedValue.ToString().ToLower())
            {
                case "collapsed":
                    vb = Visibility.Collapsed;
                    break;
                case "hidden":
                    vb = Visibility.Hidden;
                    break;
                case "visible":
                    vb = Visibility.Visible;
                    break;
                default: break;
            }
            return vb;
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Any other shape throws: a count other than two, a non-int value, or a target other
            // than Visibility.
            if (values.Count() == 2 && values[0] is int && values[1] is int && targetType == typeof(Visibility))
            {
                // The parameter must be non-null because ToString is called on it. Example:
                // "Collapsed|Visible" gives Collapsed for 3 and 3, and Visible for 3 and 4.
                var arguments = parameter.ToString().Split('|');
                if (int.Parse(values[0].ToString()) == int.Parse(values[1].ToString()))
                    return GetResult(Visibility.Visible, arguments.Count() > 0 ? arguments[0] : "");
                else
                    return GetResult(Visibility.Hidden, arguments.Count() > 1 ? arguments[1] : "");
            }
            else
                throw new NotImplementedException();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
