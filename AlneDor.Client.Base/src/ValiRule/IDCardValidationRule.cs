/*
 * IDCardValidationRule checks an identity number with three rules in order. The value must contain
 * no whitespace and no CJK character in U+4E00 to U+9FA5. It must also fully match 15 digits, 18
 * digits, or 17 digits followed by a lowercase x. TextDependencyObject registers an attached
 * string property named IDCardType with a change callback.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace AlneDor.Client.Base.ValiRule
{
    public class IDCardValidationRule : RegexValidationRule
    {

        DependencyObject dependencyObject = new DependencyObject();
        public IDCardValidationRule()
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
            // Only a lowercase x passes, so 17 digits followed by X fail. Any whitespace or CJK
            // character would also fail this rule, so the first two rules only give a more
            // specific message.
            this.RuleList.Add(new RuleData()
            {
                //数字
                RegPat = "^(\\d{18,18}|\\d{15,15}|\\d{17,17}x)$",
                ErrorMsg = "证件号必须为15位数字/17位数字+x/18位数字",
                MatchIsPass = true
            });
        }
    }

    /// <summary>
    /// 依赖附加属性类型
    /// </summary>
    public class TextDependencyObject : DependencyObject
    {
        //注册
        private static readonly Type _type = typeof(TextDependencyObject);

        public static readonly DependencyProperty IDCardTypeProperty =
            DependencyProperty.RegisterAttached("IDCardType", typeof(string), _type,
            new PropertyMetadata(null, IDCardTypeChanged));

        public string IDCardType
        {
            get { return (string)GetValue(IDCardTypeProperty); }
            set { SetValue(IDCardTypeProperty, value); }
        }

        private static void IDCardTypeChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
        }
    }
}
