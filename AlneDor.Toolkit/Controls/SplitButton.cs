using System.Windows;
using System.Windows.Controls;

namespace AlneDor.Toolkit
{
    /// <summary>
    /// 分隔按钮：左边是普通按钮（引发 Click），右边的箭头打开下拉内容 DropDownContent
    /// </summary>
    public class SplitButton : Button
    {
        /// <summary>
        /// 下拉内容
        /// </summary>
        public static readonly DependencyProperty DropDownContentProperty =
            DependencyProperty.Register("DropDownContent", typeof(object), typeof(SplitButton), new PropertyMetadata(null));

        static SplitButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SplitButton), new FrameworkPropertyMetadata(typeof(SplitButton)));
        }

        public object DropDownContent
        {
            get { return GetValue(DropDownContentProperty); }
            set { SetValue(DropDownContentProperty, value); }
        }
    }
}
