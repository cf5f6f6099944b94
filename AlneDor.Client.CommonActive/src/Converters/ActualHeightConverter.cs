/*
 * WPF value converter that turns a bound height into the space left for a content area by
 * subtracting a fixed offset; converting back is not supported.
 */
using System;
using System.Windows.Data;

namespace AlneDor.Client.CommonActive.Converters
{
    public class ActualHeightConverter : IValueConverter
    {
        public object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {

            if ((value is Double))
            {
                double doubleValue = (double)value;
                return doubleValue - 115;//减去其他区域高度（时间区域、头像区域、底部按钮区域）
            }
            else
            {
                // Values that are not doubles, including null, pass through unchanged.
                return value;
            }
        }
        public object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
