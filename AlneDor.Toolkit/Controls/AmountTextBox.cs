using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AlneDor.Toolkit
{
    /// <summary>
    /// 金额输入框：只接受数字与一个小数点，最多两位小数
    /// </summary>
    public class AmountTextBox : TextBox
    {
        private static readonly Regex AmountRegex = new Regex(@"^\d*(\.\d{0,2})?$");

        public AmountTextBox()
        {
            DataObject.AddPastingHandler(this, OnPaste);
        }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            if (!AmountRegex.IsMatch(GetTextAfterInput(e.Text)))
                e.Handled = true;
            base.OnPreviewTextInput(e);
        }

        /// <summary>
        /// 粘贴的内容须使结果仍是金额
        /// </summary>
        private void OnPaste(object sender, DataObjectPastingEventArgs e)
        {
            string text = e.DataObject.GetData(typeof(string)) as string;
            if (text == null || !AmountRegex.IsMatch(GetTextAfterInput(text)))
                e.CancelCommand();
        }

        private string GetTextAfterInput(string input)
        {
            string text = Text ?? string.Empty;
            return text.Substring(0, SelectionStart) + input + text.Substring(SelectionStart + SelectionLength);
        }
    }
}
