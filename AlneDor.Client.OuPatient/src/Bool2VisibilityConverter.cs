/*
 * Maps between bool and Visibility in both directions for bindings. Convert yields Visible only
 * for true, and only when the target type is exactly Visibility; false, null, non-bool values or
 * any other target type give Collapsed. ConvertBack yields true only for Visible with a bool
 * target, so Hidden and Collapsed both read back as false.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// bool类型转Visibility类型
    /// </summary>
    public class Bool2VisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is bool && targetType == typeof(Visibility))
            {
                if ((bool)value)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
            else
                return Visibility.Collapsed;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is Visibility && targetType == typeof(bool))
            {
                switch ((Visibility)value)
                {
                    case Visibility.Collapsed: return false;
                    case Visibility.Hidden: return false;
                    case Visibility.Visible: return true;
                    default: return false;
                }
            }
            return false;
        }
    }
}
