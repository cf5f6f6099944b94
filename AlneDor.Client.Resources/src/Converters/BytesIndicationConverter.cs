/*
 * Formats a byte count as display text with two decimals and a B, KB, MB or GB suffix, stepping by
 * 1024 between units; only the forward conversion is supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace AlneDor.Client.Resources.Converters
{
    public class BytesIndicationConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // A null value, or any value whose text does not parse as a double, is shown as 0.00
            // B.
            double result;

            if (value == null)
            {
                result = 0;
            }
            else
            {
                if (!double.TryParse(value.ToString(), out result))
                {
                    result = 0;
                }
            }

            // The thresholds use strict greater-than, so exactly 1024 stays 1024.00 B, while 1536
            // divides to 1.5 and shows as 1.50 KB.
            if (result > 1024 * 1024 * 1024)
            {
                result = result / (1024 * 1024 * 1024);
                return string.Format("{0} GB", result.ToString("0.00"));
            }

            if (result > 1024 * 1024)
            {
                result = result / (1024 * 1024);
                return string.Format("{0} MB", result.ToString("0.00"));
            }

            if (result > 1024)
            {
                result = result / 1024;
                return string.Format("{0} KB", result.ToString("0.00"));
            }

            return string.Format("{0} B", result.ToString("0.00"));
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
