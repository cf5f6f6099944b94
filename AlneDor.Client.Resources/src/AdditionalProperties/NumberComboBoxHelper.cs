/*
 * Restricts an editable ComboBox to numeric input through three attached properties. Setting IsInt
 * to true on a ComboBox hooks a key filter and a text-change handler, and setting it false unhooks
 * both, so MinNum and MaxNum only take effect while IsInt is true. KeyDown first decides which
 * keys may reach the text. TextChanged then repairs or clamps the text that results. MinNum and
 * MaxNum are read again on every change rather than stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace AlneDor.Client.Resources.AdditionalProperties
{
    public static class NumberComboBoxHelper
    {
        /// <summary>
        /// Lower clamp bound, read by TextChanged only when MaxNum is non-zero.
        /// </summary>
        public static readonly DependencyProperty MinNumProperty = DependencyProperty.RegisterAttached(
            "MinNum",
            typeof(int),
            typeof(NumberComboBoxHelper),
            new UIPropertyMetadata(0));

        /// <summary>
        /// Upper clamp bound; the default 0 switches clamping off entirely, including the lower
        /// bound.
        /// </summary>
        public static readonly DependencyProperty MaxNumProperty = DependencyProperty.RegisterAttached(
            "MaxNum",
            typeof(int),
            typeof(NumberComboBoxHelper),
            new UIPropertyMetadata(0));

        public static int GetMinNum(DependencyObject obj)
        {
            return (int)obj.GetValue(MinNumProperty);
        }
        public static void SetMinNum(DependencyObject obj, int value)
        {
            obj.SetValue(MinNumProperty, value);
        }

        public static int GetMaxNum(DependencyObject obj)
        {
            return (int)obj.GetValue(MaxNumProperty);
        }
        public static void SetMaxNum(DependencyObject obj, int value)
        {
            obj.SetValue(MaxNumProperty, value);
        }

        /// <summary>
        /// Acts as the on/off switch for the whole helper, since its change callback is the only
        /// place the handlers are attached.
        /// </summary>
        public static readonly DependencyProperty IsIntProperty = DependencyProperty.RegisterAttached(
            "IsInt",
            typeof(bool),
            typeof(NumberComboBoxHelper),
            new UIPropertyMetadata(false, new PropertyChangedCallback(OnIsIntChanged)));

        public static bool GetIsInt(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsIntProperty);
        }

        public static void SetIsInt(DependencyObject obj, bool value)
        {
            obj.SetValue(IsIntProperty, value);
        }

        /// <summary>
        /// Handlers are removed first so that setting the value to true again never registers them
        /// twice; removing a handler that was not added has no effect. Targets that are not a
        /// ComboBox are ignored.
        /// </summary>
        private static void OnIsIntChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var tb = obj as ComboBox;
            if (tb != null)
            {
                tb.RemoveHandler(TextBoxBase.TextChangedEvent, new TextChangedEventHandler(TextChanged));
                tb.KeyDown -= new KeyEventHandler(KeyDown);
                if ((bool)e.NewValue)
                {
                    tb.AddHandler(TextBoxBase.TextChangedEvent, new TextChangedEventHandler(TextChanged));
                    tb.KeyDown += new KeyEventHandler(KeyDown);
                }
            }
        }

        /// <summary>
        /// Decides for each key whether it is let through, where setting Handled to true swallows
        /// the key. Number-pad digits and Tab always pass, main-row digits pass unless the
        /// modifiers are Shift alone, and a period key passes only in decimal mode when the text
        /// has no period yet.
        /// </summary>
        private static void KeyDown(object sender, KeyEventArgs e)
        {
            var tb = (ComboBox)sender;
            //输入的是数字键盘[0-9]
            if ((e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) || (e.Key == Key.Decimal && !GetIsInt(tb)) || (e.Key.ToString().Equals("Tab")))
            {
                //是小数类型
                if ((e.Key == Key.Decimal && !GetIsInt(tb)) || (e.Key.ToString().Equals("Tab")))
                {
                    // Tab also lands here; only a second decimal point is refused.
                    if (tb.Text.Contains(".") && e.Key == Key.Decimal)
                    {
                        e.Handled = true;
                        return;
                    }
                    else
                    {
                        e.Handled = false;
                        return;
                    }
                }
                //如果本来存在小数点，那么小数点就不能再输入
                //不存在小数点就可以输入
                else
                {
                    e.Handled = false;
                    return;
                }
            }
            //主键盘上的数字
            if (((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key == Key.OemPeriod && !GetIsInt(tb))) && (e.KeyboardDevice.Modifiers != ModifierKeys.Shift))
            {
                // Reached for main-row digits or the period; as with the number pad, a second
                // period is refused.
                if (tb.Text.Contains(".") && e.Key == Key.OemPeriod)
                {
                    e.Handled = true;
                    return;
                }

                else
                {
                    e.Handled = false;
                    return;
                }
            }
            //绝对不允许输入的
            else
            {
                // Any key not matched above, such as letters or digits with Shift alone, is marked
                // handled.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Repairs the text after each edit, looking only at the first change in the event.
        /// Insertions are validated, while deletions only guard against blank text in integer mode.
        /// </summary>
        private static void TextChanged(object sender, TextChangedEventArgs e)
        {
            var tb = (ComboBox)sender;
            TextChange[] change = new TextChange[e.Changes.Count];
            e.Changes.CopyTo(change, 0);
            int offset = change[0].Offset;
            if (change[0].AddedLength > 0)
            {
                double num = 0;
                // Example: typing "a" into "12" at offset 2 gives "12a", which fails to parse, so
                // the inserted character is removed and "12" is restored; if the whole text is one
                // bad character it becomes "0".
                if (!Double.TryParse(tb.Text, out num))
                {
                    if (tb.Text.Length > 1)
                        tb.Text = tb.Text.Remove(offset, change[0].AddedLength);
                    else
                        tb.Text = "0";
                }
                else
                {
                    if (GetIsInt(tb))
                    {
                        // Leading zeros are dropped: "007" becomes "7", "00" collapses to "0" and
                        // a lone "0" is kept.
                        if (tb.Text.Trim() == "00")
                        { tb.Text = "0"; }
                        else if (tb.Text.Trim() != "0")
                        { tb.Text = tb.Text.TrimStart('0'); }
                        // With MinNum 1 and MaxNum 100, "250" becomes "100" and "0" becomes "1".
                        // Both tests use the value parsed before either assignment. Text too large
                        // for Int32 fails the parse and is not clamped.
                        if (GetMaxNum(tb) != 0)
                        {
                            int num2 = 0;
                            if (Int32.TryParse(tb.Text, out num2))
                            {
                                if (num2 < GetMinNum(tb))
                                {
                                    tb.Text = GetMinNum(tb).ToString();
                                }
                                if (num2 > GetMaxNum(tb))
                                {
                                    tb.Text = GetMaxNum(tb).ToString();
                                }
                            }
                        }

                    }
                }
            }
            else
            {
                // After a deletion, an integer box left blank or holding only whitespace is
                // refilled with "0".
                if (GetIsInt(tb))
                {
                    if (tb.Text.Trim() == "")
                    {
                        tb.Text = "0";
                    }
                }
            }
        }
    }
}
