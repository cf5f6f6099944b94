/*
 * A toggle button used as the birthday reminder; its constructor only builds the content defined
 * in its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using AlneDor.IServices.Common;

namespace AlneDor.MainWindow
{
    /// <summary>
    /// 生日提醒
    /// </summary>
    public partial class BirthdayReminder : System.Windows.Controls.Primitives.ToggleButton
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public BirthdayReminder()
        {
            this.InitializeComponent();
        }
    }
}
