using System.Windows.Controls;

namespace AlneDor.ViewModel.Treatment
{
    /// <summary>
    /// 文本框集合
    /// </summary>
    public class TextBoxCollect
    {
        /// <summary>
        /// 顺序
        /// </summary>
        public int OrderBy
        {
            // No range or uniqueness check here; callers decide how equal or negative sort numbers
            // are handled.
            get;
            set;
        }
        /// <summary>
        /// 文本
        /// </summary>
        public TextBox TextBoxInfo
        {
            // Holds a reference to the live WPF control, so use it on the UI thread.
            get;
            set;
        }
    }
}
