/*
 * Validates the string form of a value against an ordered list of RuleData. A null value fails,
 * and an empty string fails before any rule runs. Each rule's pattern is compiled and tested, and
 * the first rule whose match result disagrees with MatchIsPass returns its message at once, so
 * list order decides which message is shown. An empty list accepts every non-empty value.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace AlneDor.Client.Base.ValiRule
{
    public class RegexValidationRule : BaseValidationRule
    {
        /// <summary>
        /// 验证规则集合
        /// </summary>
        protected List<RuleData> RuleList
        {
            get
            {
                return m_RuleList;
            }
            set
            {
                m_RuleList = value;
            }
        }

        /// <summary>
        /// 单规则验证
        /// </summary>
        /// <param name="strValue">被验证的字符串</param>
        /// <param name="regPat">验证规则</param>
        /// <returns></returns>
        public bool SingleValidate(string strValue, string regPat)
        {
            // A null string counts as no match. The pattern is compiled on every call, and an
            // invalid pattern throws from the Regex constructor.
            bool flag;
            if (strValue != null)
            {
                Regex re = new Regex(regPat);
                //验证是否满足规则
                if (re.IsMatch(strValue))
                {
                    flag = true;
                }
                else
                {
                    flag = false;
                }
            }
            else
            {
                flag = false;
            }
            return flag;
        }

        private List<RuleData> m_RuleList = new List<RuleData>();

        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            if (value != null)
            {
                string text = value.ToString();

                if (string.IsNullOrEmpty(text))
                {
                    return new ValidationResult(false, "该值不能为空！");
                }

                if (RuleList.Count > 0)
                {
                    //验证规则
                    foreach (RuleData rule in RuleList)
                    {
                        if (SingleValidate(value.ToString(), rule.RegPat))
                        {
                            // A match with MatchIsPass false means a forbidden pattern was found,
                            // e.g. a space under the whitespace rule.
                            if (!rule.MatchIsPass)
                                return new ValidationResult(false, rule.ErrorMsg);
                        }
                        else
                        {
                            // No match with MatchIsPass true means a required pattern is missing.
                            if (rule.MatchIsPass)
                                return new ValidationResult(false, rule.ErrorMsg);
                        }
                    }
                }
                return new ValidationResult(true, null);
            }
            return new ValidationResult(false, "参数为null！");
        }
    }
}
