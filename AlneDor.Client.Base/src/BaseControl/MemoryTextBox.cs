using System.Windows.Controls;

namespace AlneDor.Client.Base.BaseControl
{
    /// <summary>
    /// 多行备注文本框
    /// </summary>
    public class MemoryTextBox : TextBox
    {
    }
}
