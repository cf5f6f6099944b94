/*
 * Turns a bound bool into a color name string: true gives "Green" and false gives "Red". Anything
 * else, including null, also gives "Red", because that starting value is returned when the type
 * check fails.
 */
using System;
using System.Windows.Data;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// Bool转Color
    /// </summary>
    public class BoolToColorConverter : IValueConverter
    {

        public BoolToColorConverter()
        { }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            //value----绑定源的值
            string color = "Red";
            if (value is bool)
            {
                if ((bool)value)
                     color = "Green";
                else
                    color = "Red";                
                return color;
            }
            return color;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

}
