/*
 * Turns a DateTime into a short relative label: a fixed word plus HH:mm for today, yesterday and
 * the day before, otherwise month-day and time.
 */
using System;
using System.Windows.Data;
using System.Windows.Markup;

namespace AlneDor.Client.Resources.Converters
{
    public class DateTimeToDayConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string strRtn = string.Empty;
            // Null, and any value that is not exactly a DateTime, gives an empty string.
            if (value == null)
                return strRtn;

            if (value.GetType() == typeof(DateTime))
            {
                DateTime dtmValue = (DateTime)value;

                // Subtracting the dates rather than the full timestamps counts calendar days, so
                // 23:50 yesterday against 00:10 now gives 1.
                int day = (DateTime.Now.Date - dtmValue.Date).Days;

                switch (day)
                {
                    case 0:
                        strRtn = "今天 " + dtmValue.ToString("HH:mm");
                        break;
                    case 1:
                        strRtn = "昨天 " + dtmValue.ToString("HH:mm");
                        break;
                    case 2:
                        strRtn = "前天 " + dtmValue.ToString("HH:mm");
                        break;
                    // Future dates give a negative count and land here, as do dates three or more
                    // days back.
                    default:
                        strRtn = dtmValue.ToString("MM-dd HH:mm");
                        break;
                }
                
            }

            return strRtn;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion IValueConverter 成员
    }
}
