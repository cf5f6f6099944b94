/*
 * Parses the input as an int and checks that it lies within the inclusive range Min to Max. The
 * outcome goes into the inherited IsPass and ErrorMsg before a matching ValidationResult is
 * returned.
 */
using System;
using System.Windows.Controls;

namespace AlneDor.Client.OuPatient
{
    public class MaxMinRangeRule : BaseValidationRule
    {
        private int _min;
        public int Min
        {
            set { _min = value; }
            get { return _min; }
        }
        private int _max;
        public int Max
        {
            set { _max = value; }
            get { return _max; }
        }

        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            int maxMinVale = 0;
            try
            {
                // A non-string or null value throws here, and the catch below reports it. An empty
                // string is treated as 0.
                if (((string)value).Length > 0)
                    maxMinVale = int.Parse((string)value);
            }
            catch (Exception e)
            {
                IsPass = false;
                ErrorMsg = "异常错误：" + e.Message;
                return new ValidationResult(IsPass, ErrorMsg);
            }
            // Both bounds are inclusive, so with Min 0 and Max 150, "150" passes and "151" fails.
            // If Min and Max are never set, only 0 passes.
            if (maxMinVale < Min || maxMinVale > Max)
            {
                IsPass = false;
                ErrorMsg = string.Format("输入年龄必须为{0}到{1}", Min, Max);
            }
            else
            {
                IsPass = true;
                ErrorMsg = null;
            }
            return new ValidationResult(IsPass,ErrorMsg);
        }
    }
}
