/*
 * Accepts a name of two to five CJK characters in U+4E00 to U+9FA5, and checks for whitespace
 * first so that case gets its own message.
 */
using System.Windows.Controls;

namespace AlneDor.Client.Base.ValiRule
{
    public class NameCNValidationRule : RegexValidationRule
    {
        public NameCNValidationRule()
            : base()
        {
            this.RuleList.Add(new RuleData()
            {
                //空格
                RegPat = "\\s+",
                ErrorMsg = "证件号不能包含空格",
                MatchIsPass = false
            });

            this.RuleList.Add(new RuleData()
            {
                //长度2-5之间
                RegPat = "^[\\u4e00-\\u9fa5]{2,5}$",
                ErrorMsg = "必须2到5个中文字符",
                MatchIsPass = true
            });
        }
    }
}
