/*
 * Splits a consent-form title over two lines, moving the form suffix onto its own line. Non-string
 * input, including null, yields an empty string, and titles without either suffix come back as
 * they are.
 */
using System;
using System.Linq;
using System.Windows.Data;

namespace AlneDor.Client.OuPatient
{
    [ValueConversion(typeof(string), typeof(string))]
    public class ConsentStringDivisionConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            //value----绑定源的值
            string result = String.Empty;
            if (value is string)
            {
                string section1 = "知情同意书";
                string section2 = "同意书";
                string originalText = value as string;
                // 知情同意书 is tested first because it contains 同意书; testing the shorter one first
                // would leave 知情 on the first line. Example: "手术知情同意书" becomes "手术\r\n知情同意书".
                if (originalText.Contains(section1))
                {
                    // Replace removes every occurrence of the suffix, not just a trailing one.
                    result = String.Format("{0}\r\n{1}", originalText.Replace(section1, String.Empty), section1);
                }
                else if (originalText.Contains(section2))
                {
                    originalText.Replace(section2, String.Empty);
                    result = String.Format("{0}\r\n{1}", originalText.Replace(section2, String.Empty), section2);
                }
                else
                {
                    result = originalText;
                }
            }
            return result;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
