/*
 * Validation rule that accepts text parsing to an integer within the inclusive Min to Max range,
 * recording each outcome in IsPass and ErrorMsg, which every call overwrites, before returning
 * them as a ValidationResult.
 */
using System;

namespace AlneDor.Client.HuRmSystem
{
    public class MaxMinRangeRule : BaseValidationRule
    {
        #region NestedType

        #endregion

        #region Variables
        private int      _min;
        private int      _max;
        #endregion

        #region Method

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

        public override System.Windows.Controls.ValidationResult Validate(object value,System.Globalization.CultureInfo cultureInfo)
        {
            Int32 int_value = 0;

            try
            {
                // Empty text skips parsing and is checked as 0, so it passes only when Min is at
                // most 0 and Max at least 0.
                if (((string)value).Length > 0)
                {
                    int_value = Int32.Parse((string)value);
                }
            }
            catch (Exception e)
            {
                // Non-numeric, overflowing, null or non-string input ends up here and fails
                // without reaching the range check.
                this.IsPass = false;
                this.ErrorMsg = "异常错误：" + e.Message;
                return new System.Windows.Controls.ValidationResult(this.IsPass, this.ErrorMsg);
            }

            // Both bounds are inclusive: with Min 18 and Max 60, "18" and "60" pass while "17"
            // fails.
            if ((int_value < this.Min) || (int_value > this.Max))
            {
                this.IsPass = false;
                this.ErrorMsg = string.Format("输入年龄必须为{0}到{1}", this.Min, this.Max);
            }
            else
            {
                this.IsPass = true;
                this.ErrorMsg = null;
            }
            return new System.Windows.Controls.ValidationResult(this.IsPass, this.ErrorMsg);
        }



        #endregion


    }
}
