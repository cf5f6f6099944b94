/*
 * Turns a birth date, given as a DateTime or a parseable string, into whole years of age counted
 * against the current local time. An int passes through as the age. Null and any other type give
 * 0. ConvertBack runs the same logic as Convert, so a value bound back also becomes an age, not a
 * date.
 */
using System;
using System.Windows.Data;

namespace AlneDor.Client.OuPatient
{
    public class DateToAgeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // 0 is what comes back for null, an unparseable string or an unsupported type.
            int age = 0;
            if (value == null)
            {
                return age;
            }
            // These are exact type checks, so a long or a double falls through every branch and
            // yields 0.
            if (value.GetType() == typeof(DateTime))
            {
                DateTime str = (DateTime)value;
                DateTime d = DateTime.Now;
                // The year difference, less one when the birthday has not yet come this year: born
                // 2000-12-31, on 2024-01-01 this gives 23.
                age = d.Year - str.Year;
                // AddYears turns Feb 29 into Feb 28 in a non-leap year. Someone born 2000-02-29 is
                // therefore already 23 on 2023-02-28.
                if (d.Date < str.Date.AddYears(age))
                    age--;
            }
            else if (value.GetType() == typeof(string))
            {
                DateTime d;
                // This overload parses with the current thread culture, not the culture argument.
                // A failed parse leaves age at 0.
                if (DateTime.TryParse((string)value, out d))
                {
                    age = DateTime.Now.Year - d.Year;
                    if (DateTime.Now.Date < d.Date.AddYears(age))
                        age--;
                }
            }
            else if(value.GetType()==typeof(int))
            {
                // The int is returned unchanged, even if it is negative.
                age = (int)value;
            }
            return age;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int age = 0;
            if (value == null)
            {
                return age;
            }
            if (value.GetType() == typeof(DateTime))
            {
                DateTime str = (DateTime)value;
                DateTime d = DateTime.Now;
                age = d.Year - str.Year;
                if (d.Date < str.Date.AddYears(age))
                    age--;
            }
            else if (value.GetType() == typeof(string))
            {
                DateTime d;
                if(DateTime.TryParse((string)value,out d))
                {
                    age = DateTime.Now.Year - d.Year;
                    if (DateTime.Now.Date < d.Date.AddYears(age))
                        age--;
                }
            }
            else if (value.GetType() == typeof(int))
            {
                age = (int)value;
            }
            return age;
        }
    }
}
