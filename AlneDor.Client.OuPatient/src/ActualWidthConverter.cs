/*
 * Converts a bound double by subtracting a fixed 100, so an ActualWidth of 800 becomes 700. Any
 * non-double value, including null, is returned unchanged.
 */
using System;
using System.Windows.Data;

namespace AlneDor.Client.OuPatient
{
    class ActualWidthConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            //value----绑定源的值
            if (value is double)
            {
                return (double)value - 100;
            }
            return value;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
