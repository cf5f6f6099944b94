/*
 * ToggleButton subclass that adds nothing in code: the constructor just loads the XAML markup,
 * which together with ToggleButton defines all it shows and does.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Threading;


namespace AlneDor.MainWindow
{
    /// <summary>
    /// 今日收入控件
    /// </summary>
    public partial class TodayIncome : ToggleButton
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public TodayIncome()
        {
            InitializeComponent();
        }
    }
}
