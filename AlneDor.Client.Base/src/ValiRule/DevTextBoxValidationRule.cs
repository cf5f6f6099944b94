/*
 * Chooses regex rules for a text box from an EnumTextBoxType value. Setting TextBoxType clears
 * RuleList and adds at most one RuleData for that type, which the inherited
 * RegexValidationRule.Validate then checks. Default and unlisted types leave the list empty, so
 * only the null and empty checks apply.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using AlneDor.Model.EnumDefine;

namespace AlneDor.Client.Base.ValiRule
{
    public class DevTextBoxValidationRule : RegexValidationRule
    {
        private EnumTextBoxType _TextBoxType = EnumTextBoxType.Default;

        public EnumTextBoxType TextBoxType
        {
            get { return _TextBoxType; }
            set { _TextBoxType = value;
            // Clearing first means the list always reflects the last type set instead of
            // accumulating rules.
            this.RuleList.Clear();
            switch (this.TextBoxType)
            {
                case EnumTextBoxType.Default:
                    break;
                // Accepts a date and time with either dashes or slashes and one or two digits for
                // month, day, hour, minute and second, e.g. 2015-1-5 9:3:7. Values are not range
                // checked, so 2015-13-40 25:61:61 also matches. The message shows the current time
                // in both formats.
                case EnumTextBoxType.时间:
                    RuleList.Add(new RuleData()
                    {
                        // 2015-12-12 23:11:11   &&   2015/12/12 23:11:11
                        RegPat = "^(\\d{4}-\\d{1,2}-\\d{1,2} \\d{1,2}:\\d{1,2}:\\d{1,2}|\\d{4}/\\d{1,2}/\\d{1,2} \\d{1,2}:\\d{1,2}:\\d{1,2})$",
                        ErrorMsg = string.Format("日期正确格式例子：[{0}/{1}]", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss")),
                        MatchIsPass = true
                    });
                    break;
                // An optional leading minus, then digits with an optional fractional part: -18.8
                // and 18 pass, while .5 and 18. fail.
                case EnumTextBoxType.金额:
                    RuleList.Add(new RuleData()
                    {
                        //   \d+.\d+||\d+
                        RegPat = "^(-|)(\\d+\\.\\d+|\\d+)$",
                        ErrorMsg = string.Format("金额正确格式例子：[{0}]", "18.8"),
                        MatchIsPass = true
                    });
                    break;
                case EnumTextBoxType.整数:
                    RuleList.Add(new RuleData()
                    {
                        RegPat = "^(-|)\\d+$",
                        ErrorMsg = "整数格式错误",
                        MatchIsPass = true
                    });
                    break;
                case EnumTextBoxType.实数:
                    // Same pattern as the amount type.
                    RuleList.Add(new RuleData()
                    {
                        RegPat = "^(-|)(\\d+\\.\\d+|\\d+)$",
                        ErrorMsg = "整数格式错误",
                        MatchIsPass = true
                    });
                    break;
                case EnumTextBoxType.价格:
                    // Same pattern as the amount type.
                    RuleList.Add(new RuleData()
                    {
                        RegPat = "^(-|)(\\d+\\.\\d+|\\d+)$",
                        ErrorMsg = "价格格式错误",
                        MatchIsPass = true
                    });
                    break;
                case EnumTextBoxType.比例:
                    // Two unsigned digit runs joined by a colon, e.g. 3:1; 3:1.5 fails.
                    RuleList.Add(new RuleData()
                    {
                        RegPat = "^\\d+:\\d+$",
                        ErrorMsg = "比例格式错误",
                        MatchIsPass = true
                    });
                    break;
                case EnumTextBoxType.整数5位:
                    // One to five digits with an optional minus: -12345 passes and 123456 fails.
                    RuleList.Add(new RuleData()
                    {
                        RegPat = "^(-|)\\d{1,5}$",
                        ErrorMsg = "整形格式错误",
                        MatchIsPass = true
                    });
                    break;
                case EnumTextBoxType.数量:
                    // Like the amount pattern but without the minus, so negative quantities fail.
                    RuleList.Add(new RuleData()
                    {
                        RegPat = "^(\\d+\\.\\d+|\\d+)$",
                        ErrorMsg = "数量格式错误",
                        MatchIsPass = true
                    });
                    break;
           
                default:
                    break;
            }

            }
        }
    }

}
