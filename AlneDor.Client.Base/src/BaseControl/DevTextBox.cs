/*
 * Extends TextBox with handlers wired in the constructor. When TextBoxType is NumberAndPoint,
 * KeyDown swallows keys outside a numeric editing set. On KeyUp, the plus key runs the same lookup
 * as a double-click, and Return moves focus to the next element. A double-click replaces Text with
 * what FormOperater.MemoSelectShowTitle returns for the Tag string.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.Model.EnumDefine;

namespace AlneDor.Client.Base.BaseControl
{
    public partial class DevTextBox : TextBox
    {
        public DevTextBox()
        {
            InitializeComponent();
            this.KeyUp += new KeyEventHandler(DevTextBox_KeyUp);
            this.KeyDown += new KeyEventHandler(DevTextBox_KeyDown);
            this.MouseDoubleClick += new MouseButtonEventHandler(DevTextBox_MouseDoubleClick);
           }

        void DevTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // TextBoxType defaults to Char, so no key is filtered here unless it is set to
            // NumberAndPoint.
            EnumTextBoxType textBoxType = TextBoxType;
            // Top-row and keypad digits, the decimal point, Back, Delete, Tab and arrows pass;
            // other keys are swallowed.
            if (textBoxType == EnumTextBoxType.NumberAndPoint)
            {
                if (!((e.Key >= Key.D0 && e.Key <= Key.D9)
                || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
                || e.Key == Key.Decimal || e.Key == Key.OemPeriod
                || e.Key == Key.Back || e.Key == Key.Delete || e.Key == Key.Tab
                || e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Up || e.Key == Key.Down))
                    e.Handled = true;
            }
        }
        
        void DevTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Both the keypad plus and the main-keyboard plus key reuse the double-click handler;
            // passing null works because that handler never reads its event arguments.
            if (e.Key==Key.Add||e.Key==Key.OemPlus)
            {
                DevTextBox_MouseDoubleClick(sender,null);
            }
            if (e.Key==Key.Return)
            {
                // Return moves focus from whichever element currently holds keyboard focus, not
                // necessarily this box, to the next element in tab order; nothing happens if that
                // element is not a UIElement.
                TraversalRequest tRequest = new TraversalRequest(FocusNavigationDirection.Next);
                UIElement keyboardFocus = Keyboard.FocusedElement as UIElement;
                if (keyboardFocus != null)
                {
                    keyboardFocus.MoveFocus(tRequest);
                }
            }
        }

        void DevTextBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            //双击弹出相关界面
            if (this.Tag != null && this.IsEnabled)
            {
                // The lookup gets the Tag text, the current Text, null and the IsSameLocBranch
                // flag, and its return value overwrites Text.
                Text = FormOperater.MemoSelectShowTitle(this.Tag.ToString(), Text, null, _isSameLocBranch);
            }
        }

        bool _isSameLocBranch = false;
        /// <summary>
        /// 检索数据源是否是同科室院区
        /// </summary>
        public bool IsSameLocBranch
        {
            get { return _isSameLocBranch; }
            set { _isSameLocBranch = value; }
        }

        EnumTextBoxType _textBoxType = EnumTextBoxType.Char;
        /// <summary>
        /// 获取设置医疗文本类型
        /// </summary>
        public EnumTextBoxType TextBoxType
        {
            get { return _textBoxType; }
            set { _textBoxType = value; }
        }

        private void TextBox_Loaded(object sender, RoutedEventArgs e)
        {
        
        }


    }


}
