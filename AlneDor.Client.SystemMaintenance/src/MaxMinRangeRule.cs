/*
 * Validation rule that accepts text which parses as a whole number between Min and Max inclusive.
 * Validate stores each outcome in the inherited IsPass and ErrorMsg, then returns a
 * ValidationResult built from them, so those members always hold the result of the latest call.
 */
using System;
using System.Windows.Controls;
using System.Globalization;

namespace AlneDor.Client.SystemMaintenance
{
    public class MaxMinRangeRule : BaseValidationRule
    {
        private int _min;
        private int _max;

        public int Min
        {
            get
            {
                return _min;
            }
            set
            {
                _min = value;
            }
        }
        public int Max
        {
            get
            {
                return _max;
            }
            set
            {
                _max = value;
            }
        }
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // Empty text leaves age at 0, so it passes only when Min is 0 or below.
            int age = 0;
            try
            {
                if (((string)value).Length > 0)
                    age = int.Parse((String)value);
            }
            catch (Exception e)
            {
                // Null or non-string values, non-numeric text and numbers beyond int range all end
                // here, failing with the exception message.
                IsPass = false;
                ErrorMsg = "异常错误：" + e.Message;
                return new ValidationResult(IsPass, ErrorMsg);
            }

            // Both bounds are inclusive: with Min 1 and Max 120, "120" passes and "121" fails.
            if ((age < Min) || (age > Max))
            {
                IsPass = false;
                ErrorMsg = string.Format("输入年龄必须为{0}到{1}", Min, Max);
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
