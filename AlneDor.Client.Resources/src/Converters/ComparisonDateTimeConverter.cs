/*
 * A multi-binding converter that returns true when the first bound value, parsed as a date in the
 * current culture, is later than at least one of the other bound values.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace AlneDor.Client.Resources.Converters
{
    public class ComparisonDateTimeConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The result starts false, so an empty array, a null or unparseable first value, or no
            // earlier date among the rest all give false.
            bool? result = false;
            DateTime srcDate = DateTime.Now;
            DateTime matchDate = DateTime.Now;

            foreach (var item in values)
            {
                if (values[0] == item)
                {
                    if (item == null || !DateTime.TryParse(item.ToString(), CultureInfo.CurrentCulture, DateTimeStyles.None, out srcDate))
                    {
                        break;
                    }
                }
                else if (item != null && DateTime.TryParse(item.ToString(), CultureInfo.CurrentCulture, DateTimeStyles.None, out matchDate))
                {
                    // Null or unparseable later items are skipped, and the loop stops at the first
                    // item the source date is after, since one match settles the result.
                    result = srcDate.CompareTo(matchDate) > 0;
                    if (result.Value)
                        break;
                }
            }

            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
