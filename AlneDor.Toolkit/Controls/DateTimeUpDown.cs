using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AlneDor.Toolkit
{
    /// <summary>
    /// 日期时间输入框：按 "yyyy-MM-dd HH:mm:ss" 显示 Value，回车或离开时解析改过的输入，上下键加减一天
    /// </summary>
    public class DateTimeUpDown : TextBox
    {
        private const string Format = "yyyy-MM-dd HH:mm:ss";

        /// <summary>
        /// 当前值
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(DateTime?), typeof(DateTimeUpDown),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        /// <summary>
        /// 值改变事件
        /// </summary>
        public static readonly RoutedEvent ValueChangedEvent =
            EventManager.RegisterRoutedEvent("ValueChanged", RoutingStrategy.Bubble,
                typeof(RoutedPropertyChangedEventHandler<object>), typeof(DateTimeUpDown));

        public DateTime? Value
        {
            get { return (DateTime?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public event RoutedPropertyChangedEventHandler<object> ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DateTimeUpDown upDown = (DateTimeUpDown)d;
            upDown.ShowValue();
            upDown.RaiseEvent(new RoutedPropertyChangedEventArgs<object>(e.OldValue, e.NewValue, ValueChangedEvent));
        }

        private void ShowValue()
        {
            Text = Value.HasValue ? Value.Value.ToString(Format) : string.Empty;
        }

        /// <summary>
        /// 把输入的文字解析为值；无法解析时恢复原值，清空时值为空
        /// </summary>
        private void CommitText()
        {
            string shown = Value.HasValue ? Value.Value.ToString(Format) : string.Empty;
            if (Text == shown)
                return;
            DateTime value;
            if (string.IsNullOrWhiteSpace(Text))
                Value = null;
            else if (DateTime.TryParse(Text, out value))
                Value = value;
            ShowValue();
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            CommitText();
            base.OnLostKeyboardFocus(e);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                CommitText();
            }
            else if (e.Key == Key.Up || e.Key == Key.Down)
            {
                CommitText();
                DateTime value = Value ?? DateTime.Today;
                Value = value.AddDays(e.Key == Key.Up ? 1 : -1);
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }
    }
}
