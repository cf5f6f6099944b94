using System.Windows.Controls;

namespace AlneDor.Client.Base.BaseControl
{
    /// <summary>
    /// 出生日期选择框
    /// </summary>
    public class BirthdayDatePicker : DatePicker
    {
        /// <summary>
        /// 清空日期
        /// </summary>
        public void Clear()
        {
            SelectedDate = null;
            Text = string.Empty;
        }
    }
}
