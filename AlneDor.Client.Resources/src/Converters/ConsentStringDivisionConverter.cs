/*
 * Splits a display string so that a consent-form marker moves onto its own second line; input that
 * is not a string becomes an empty string.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace AlneDor.Client.Resources.Converters
{
    [ValueConversion(typeof(string), typeof(string))]
    public class ConsentStringDivisionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string result = string.Empty;
            if (value is string)
            {
                // The second marker is the tail of the first, so the longer one must be tested
                // first, or its leading characters would be left behind on the first line.
                string matchStr = "知情同意书";
                string matchStr2 = "同意书";
                string original = value as string;
                if (original.Contains(matchStr))
                {
                    // Every occurrence of the marker is removed from the text, and the marker is
                    // then appended once after a CRLF.
                    result = string.Format("{0}\x000D\x000A{1}", original.Replace(matchStr, string.Empty), matchStr);
                }
                else if (original.Contains(matchStr2))
                {
                    result = string.Format("{0}\x000D\x000A{1}", original.Replace(matchStr2, string.Empty), matchStr2);
                }
                else
                {
                    result = original;
                }
               
            }
             return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
