/*
 * Checks that entered text parses as an int within the inclusive range Min to Max, storing the
 * outcome in the inherited IsPass and ErrorMsg before returning them as a ValidationResult.
 */
using System;
using System.Windows.Controls;

namespace AlneDor.Client.Base.ValiRule
{
    /// <summary>
    /// Min and Max both default to 0, so only 0 passes until they are set.
    /// </summary>
    public class MaxMinValidationRule : BaseValidationRule
    {
        private int _min = 0;
        private int _max = 0;
        public int Min
        {
            get { return _min; }
            set { _min = value; }
        }
        public int Max
        {
            get { return _max; }
            set { _max = value; }
        }

        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            int d = 0;
            try
            {
                // Empty input is not parsed and is checked as 0.
                if (((String)value).Length > 0)
                    d = Int32.Parse((String)value);
            }
            catch (Exception ex)
            {
                // Text that does not parse as an int, such as "abc" or a value beyond the int
                // range, ends here with the parser's message instead of the range message.
                IsPass = false;
                ErrorMsg = "异常错误：" + ex.Message;
                return new ValidationResult(IsPass, ErrorMsg);
            }
            // Both bounds are inclusive, e.g. with Min 1 and Max 10, "10" passes and "11" fails.
            if (d < Min || d > Max)
            {
                IsPass = false;
                ErrorMsg = string.Format("取值必须为{0}到{1}", Min, Max);
            }
            else
            {
                IsPass = true;
                ErrorMsg = null;
            }
            return new ValidationResult(IsPass, ErrorMsg);
        }
    }
}
