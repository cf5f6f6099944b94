/*
 * Shows an enlarged bold copy of a TextBox's text in a popup above that box while it has keyboard
 * focus. Assigning a TextBox to ZoomText runs the property-changed callback, which builds a Popup
 * holding a rounded Border around a TextBlock and hooks the box's GotFocus, TextChanged and
 * LostFocus events; these closures share the popup, border and text block. CustomFontSize,
 * CustomForeground and CustomBackground are read only while the popup is built, so they must be
 * set before ZoomText to take effect. BlockCount is read again on every text change and passed to
 * AddBlockString to group the text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Controls.Primitives;

namespace AlneDor.Client.Base.BaseControl
{
    /// <summary>
    /// 自定义任意文本框提示工具条
    /// </summary>
    public class ZoomTextTooltip : FrameworkElement
    {
        /// <summary>
        /// 文本值
        /// </summary>
        public static readonly DependencyProperty ZoomTextProperty = DependencyProperty.Register("ZoomText",  typeof(Object),  typeof(ZoomTextTooltip),
            new UIPropertyMetadata(null,
            delegate(DependencyObject o, DependencyPropertyChangedEventArgs args)
            {
                #region 值变更。。。。。。。

                //拿到赋值的内容。。。。
                TextBox textBox = args.NewValue as TextBox;
                // Any value that is not a TextBox, including null, leaves the callback without
                // building anything.
                if (textBox == null) return;

                ZoomTextTooltip zoomTextTooltip = o as ZoomTextTooltip;
                if (zoomTextTooltip == null) return;

                // AllowsTransparency lets the areas outside the border's rounded corners show
                // through instead of being painted.
                Popup popup = new Popup() { AllowsTransparency = true };
                TextBlock text = new TextBlock()
                {
                    Text = textBox.Text,
                    FontWeight = FontWeights.Bold,
                    FontSize = zoomTextTooltip.CustomFontSize,
                    Background = new SolidColorBrush(Colors.Transparent),
                    Foreground = zoomTextTooltip.CustomForeground
                };
                //新建绑定
                Binding binding_open = new Binding();
                binding_open.Source = textBox;
                binding_open.Path = new PropertyPath("IsKeyboardFocused");//绑定textbox的IsKeyboardFocused属性
                // Binding StaysOpen to the box's IsKeyboardFocused keeps the popup open on outside
                // clicks while the box has focus; once focus leaves, StaysOpen turns false.
                BindingOperations.SetBinding(popup, Popup.StaysOpenProperty, binding_open);

                //对输入的文本按分割位数进行分割
                string results = zoomTextTooltip.AddBlockString(textBox.Text.Trim(),zoomTextTooltip.BlockCount);
                text.Text = results;
              
                Border border = new Border();
                border.CornerRadius = new CornerRadius(6);
                border.Background = zoomTextTooltip.CustomBackground;
                border.Child = text;

                popup.Child = border;

                // The popup is opened on each focus gain and placed again each time, with sender
                // as the placement target, so it sits above the box.
                textBox.GotFocus += (sender, eventArgs) =>
                {
                    // The open is skipped whenever the element is disabled.
                    if (!zoomTextTooltip.IsEnabled)
                        return;

                    popup.PlacementTarget = sender as TextBox;
                    popup.Placement = PlacementMode.Top;
                    popup.IsOpen = true;
                };
               
                textBox.TextChanged += (sender, eventArgs) =>
                {
                    // Empty or whitespace-only text gets zero padding so the popup shows no
                    // visible box; otherwise a padding of 4 frames the text.
                    if (string.IsNullOrWhiteSpace(textBox.Text))
                        border.Padding = new Thickness(0);
                    else
                        border.Padding = new Thickness(4);
                    // BlockCount is read here on each change, so a new value takes effect with the
                    // next edit.
                    string results1 = zoomTextTooltip.AddBlockString(textBox.Text.Trim(), zoomTextTooltip.BlockCount);
                    text.Text = results1;                
                };

                textBox.LostFocus += (sender, eventArgs) =>
                {
                        // Losing focus clears the padding and closes the popup; the next GotFocus
                        // reopens it.
                        border.Padding = new Thickness(0);
                        popup.IsOpen = false;
                };
                #endregion
            }));

        /// <summary>
        /// 获取或设置自定义任意文本框提示工具条 相关文字值
        /// </summary>
        public object ZoomText
        {
            get
            {
                return this.GetValue(ZoomTextProperty);
            }
            set
            {
                this.SetValue(ZoomTextProperty, value);
            }
        }

        /// <summary>
        /// 在一个字符串中每几个字符添加一个空格
        /// </summary>
        /// <param name="input">输入字符串</param>
        /// <param name="count">间隔位数</param>
        /// <returns></returns>
        private string AddBlockString(string input, int count)
        {
            // Zero means no grouping and returns the input unchanged; a negative count gives a
            // chunk total of zero or below, so the loop never runs and an empty string comes back.
            if (count == 0)
                return input;
            string newInput = string.Empty;
            // n is the number of chunks: for "123456789" and count 4, 9 / 4 = 2.25 rounds up to 3.
            double n = Math.Ceiling(input.Length / Convert.ToDouble(count));
            for (int i = 0; i < n; i++)
            {
                int StartIndex = i * count;
                int Reaminlen = input.Length - StartIndex;
                // A shorter final chunk is appended without a trailing space, so the example gives
                // "1234 5678 9"; when the length is an exact multiple, as with "12345678", every
                // chunk is full and the result keeps a trailing space, "1234 5678 ".
                if (Reaminlen < count) 
                {
                    newInput = newInput + input.Substring(StartIndex);
                } else {
                    newInput = newInput + input.Substring(StartIndex, count) + " ";
                }
            }
            return newInput;
        }
        
        /// <summary>
        /// 自定义任意文本框提示字体大小
        /// </summary>
        public static readonly DependencyProperty CustomFontSizeProperty = DependencyProperty.Register("CustomFontSize", typeof(Double), typeof(ZoomTextTooltip),
            new UIPropertyMetadata((double)12));
        /// <summary>
        /// 获取或设置自定义任意文本框提示工具条字体大小
        /// </summary>
        public double CustomFontSize
        {
            get {
                return (double)this.GetValue(CustomFontSizeProperty);
            }
            set {
                this.SetValue(CustomFontSizeProperty, value);
            }
        }
        
        /// <summary>
        /// 自定义任意文本框提示背景
        /// </summary>
        public static readonly DependencyProperty CustomBackgroundProperty = DependencyProperty.Register("CustomBackground", typeof(Brush), typeof(ZoomTextTooltip),
            new UIPropertyMetadata(Brushes.White));
        
        /// <summary>
        /// 获取或设置自定义任意文本框提示工具条背景样式
        /// </summary>
        public Brush CustomBackground
        {
            get
            {
                return (Brush)this.GetValue(CustomBackgroundProperty);
            }
            set
            {
                this.SetValue(CustomBackgroundProperty, value);
            }
        }
        
        /// <summary>
        /// 自定义任意文本框提示文本前景
        /// </summary>
        public static readonly DependencyProperty CustomForegroundProperty = DependencyProperty.Register("CustomForeground", typeof(Brush), typeof(ZoomTextTooltip),
            new UIPropertyMetadata(Brushes.Black));
        
        /// <summary>
        /// 获取或设置自定义任意文本框提示工具条文字颜色
        /// </summary>
        public Brush CustomForeground
        {
            get
            {
                return (Brush)this.GetValue(CustomForegroundProperty);
            }
            set
            {
                this.SetValue(CustomForegroundProperty, value);
            }
        }

        /// <summary>
        /// 自定义任意文本框提示分割位数值
        /// </summary>
        public static readonly DependencyProperty BlockCountProperty = DependencyProperty.Register("BlockCount", typeof(int), typeof(ZoomTextTooltip),
            new UIPropertyMetadata(0));

        /// <summary>
        /// 获取或设置自定义任意文本框提示工具条分割位数值，=0 不分割
        /// </summary>
        public int BlockCount
        {
            get {
                // The default of 0 leaves the text ungrouped.
                return (int)this.GetValue(BlockCountProperty);
            }
            set {
                this.SetValue(BlockCountProperty, value);
            }
        }

    }
}
