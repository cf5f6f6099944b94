/*
 * A toggle button whose content comes from its XAML; the constructor only loads that markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace AlneDor.Main
{
    public partial class TodayIncome : System.Windows.Controls.Primitives.ToggleButton
    {
        public TodayIncome()
        {
            //首页的今日收入


            InitializeComponent();
        }
    }
}
