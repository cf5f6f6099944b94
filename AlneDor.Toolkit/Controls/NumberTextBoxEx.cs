using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AlneDor.Toolkit
{
    /// <summary>
    /// 数字输入框：只接受数字
    /// </summary>
    public class NumberTextBoxEx : TextBox
    {
        private static readonly Regex NumberRegex = new Regex(@"^\d*$");

        public NumberTextBoxEx()
        {
            DataObject.AddPastingHandler(this, OnPaste);
        }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            if (!NumberRegex.IsMatch(e.Text))
                e.Handled = true;
            base.OnPreviewTextInput(e);
        }

        private void OnPaste(object sender, DataObjectPastingEventArgs e)
        {
            string text = e.DataObject.GetData(typeof(string)) as string;
            if (text == null || !NumberRegex.IsMatch(text))
                e.CancelCommand();
        }
    }
}
