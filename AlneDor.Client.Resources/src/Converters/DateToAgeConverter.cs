/*
 * Converts a birth date supplied as a DateTime, string, int or DateTimeOffset into an age, using
 * CalBirthday against today's date. A DateTime yields CalBirthday's AgeString text, while the
 * other accepted types yield an int, so the bound target must accept either form. Null and
 * DateTime.MinValue give a fixed placeholder string in Convert. ConvertBack repeats Convert's type
 * dispatch, but it returns 0 for null and makes no MinValue checks.
 */
using System;
using System.Windows.Data;
using AlneDor.Utilities;

namespace AlneDor.Client.Resources.Converters
{
    public class DateToAgeConverter : IValueConverter
    {
       
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int iAge = 0;

            // Null means no date was entered, so a placeholder text is shown instead of an age.
            if (value == null)
            {
                return "未填";
            }
            else
            {
                if (value.GetType() == typeof(DateTime))
                {
                    var s = (DateTime)value;
                    // DateTime.MinValue is treated as unset, the same as null.
                    if (s == DateTime.MinValue)
                    {
                        return "未填";
                    }
                    var clac = new CalBirthday((DateTime)value, DateTime.Now.Date);
                    return clac.AgeString;
                }
                else
                {
                    if (value.GetType() == typeof(string))
                    {
                        DateTime date;
                        // An unparseable string leaves the age at 0, and a parsed MinValue also
                        // gives 0.
                        if (DateTime.TryParse((string)value, out date))
                        {
                            if (date == DateTime.MinValue)
                                iAge = 0;
                            else
                                iAge = new CalBirthday(date, DateTime.Now.Date).Age;
                        }
                    }

                    else if (value.GetType() == typeof(int))
                    {
                        // An int is taken as an age that is already computed and is passed through
                        // unchanged.
                        iAge = (int)value;
                    }
                    else if (value.GetType() == typeof(DateTimeOffset))
                    {
                        DateTimeOffset date;
                        // The value is formatted and parsed again; if that parse fails, date keeps
                        // its default, whose Date equals DateTime.MinValue.Date, so the age
                        // becomes 0.
                        DateTimeOffset.TryParse(value.ToString(), out date);
                        if (date.Date != DateTime.MinValue.Date)
                        
                            iAge = new CalBirthday(date.Date, DateTime.Now.Date).Age;                       
                        else 
                            iAge = 0;
                    }
                    
                    // Types not matched above, such as long or double, fall through with an age of
                    // 0.
                    return iAge;
                }
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int iAge = 0;

            // Null gives 0 here rather than the placeholder text that Convert returns.
            if (value == null)
            {
                return iAge;
            }
            else
            {
                if (value.GetType() == typeof(DateTime))
                {
                    var clac = new CalBirthday((DateTime)value, DateTime.Now.Date);
                   return  clac.AgeString;
                }
                else
                {
                    if (value.GetType() == typeof(string))
                    {
                        DateTime date;
                        if (DateTime.TryParse((string)value, out date))
                        {
                            iAge = new CalBirthday(date, DateTime.Now.Date).Age;
                        }
                    }

                    else if (value.GetType() == typeof(int))
                    {
                        iAge = (int)value;
                    }

                    return iAge;
                }
            }
        }
        #endregion IValueConverter 成员
    }
}
