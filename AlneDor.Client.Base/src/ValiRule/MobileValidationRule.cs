/*
 * Validates an 11-digit mobile number starting with 13, 15, 17 or 18. Rules are checked in order,
 * so the first failing rule supplies the message.
 */
using System.Windows;
using System.Windows.Controls;

namespace AlneDor.Client.Base.ValiRule
{
    public class MobileValidationRule : RegexValidationRule
    {
        public MobileValidationRule()
            : base()
        {
            this.RuleList.Add(new RuleData()
            {
                //空格
                RegPat = "\\s+",
                ErrorMsg = "不能包含空格",
                MatchIsPass = false

            });
            this.RuleList.Add(new RuleData()
            {
                //中文
                RegPat = "[\\u4e00-\\u9fa5]+",
                ErrorMsg = "不能包含中文",
                MatchIsPass = false
            });
            // The prefix rule comes before the full-pattern rule, so 1234 reports the prefix
            // message while 1381 reports the length message.
            this.RuleList.Add(new RuleData()
            {
                RegPat = "^1[3578]",
                ErrorMsg = "手机号必须13/15/17/18开头",
                MatchIsPass = true
            });
            this.RuleList.Add(new RuleData()
            {
                //长度11
                RegPat = "^1[3578][0-9]{9}$",
                ErrorMsg = "手机号长度必须11位",
                MatchIsPass = true
            });
        }
    }
}
