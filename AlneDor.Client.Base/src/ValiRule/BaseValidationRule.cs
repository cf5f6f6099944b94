/*
 * BaseValidationRule turns its IsPass and ErrorMsg state into a WPF ValidationResult. By default
 * that result is a failure with a generic mismatch message; subclasses either set the state or
 * override Validate. BirthDateValidationRule accepts a DateTime between about 120 years ago and
 * the moment the rule object was created.
 */
using System;
using System.Windows.Controls;

namespace AlneDor.Client.Base.ValiRule
{
    public class BaseValidationRule : ValidationRule
    {
        private string m_ErrorMsg = "输入信息不匹配！";
        /// <summary>
        /// 错误信息
        /// </summary>
        public string ErrorMsg
        {
            get
            {
                return m_ErrorMsg;
            }
            set
            {
                m_ErrorMsg = value;
            }
        }

        private bool m_IsPass;
        /// <summary>
        /// 是否通过验证：
        /// </summary>
        protected bool IsPass
        {
            get
            {
                return m_IsPass;
            }
            set
            {
                m_IsPass = value;
            }
        }

        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            return new ValidationResult(IsPass, ErrorMsg);
        }
    }

    /// <summary>
    /// 出生日期验证规则
    /// </summary>
    public class BirthDateValidationRule : BaseValidationRule
    {
        /// <summary>
        /// Both bounds are fixed when the rule is constructed, so a long-lived rule keeps an older
        /// upper bound. 365 * 120 days ignores leap days, which puts the lower bound about 29 days
        /// later than exactly 120 years back.
        /// </summary>
        private DateTime _min = DateTime.Now.Subtract(TimeSpan.FromDays(365 * 120));
        private DateTime _max = DateTime.Now;

        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            try
            {
                // A null or non-DateTime value throws here, and the catch turns it into a failed
                // result carrying the exception message.
                DateTime d = (DateTime)value;
                if (d<_min || d>_max)
                {
                    IsPass = false;
                    ErrorMsg = string.Format("取值必须为{0}到{1}",_min,_max);
                }
                else
                {
                    IsPass = true;
                    ErrorMsg = null;
                }
            }
            catch (Exception ex)
            {
                IsPass = false;
                ErrorMsg = "异常错误：" + ex.Message;
            }
            return new ValidationResult(IsPass,ErrorMsg);
        }
    }
}
