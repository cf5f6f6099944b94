/*
 * A button that switches its layout the first time its collection view filters an item. The first
 * item hides LayoutRoot1, shows LayoutRoot2 and sets the size to 300 by 300.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Data;
using AlneDor.Client.Base.Common;

namespace AlneDor.MainWindow
{
    public partial class TodayReturnVisit : Button
    {
        public TodayReturnVisit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 点过滤
        /// </summary>
        private void CollectionViewSource_Filter(object sender, FilterEventArgs e)
        {
            // Once LayoutRoot1 is collapsed this check fails, so the switch happens once per
            // instance. No item is rejected, since e.Accepted keeps its default of true.
            if (this.LayoutRoot1.Visibility == System.Windows.Visibility.Visible)
            {
                this.LayoutRoot1.Visibility = System.Windows.Visibility.Collapsed;
                this.Height = 300;
                this.Width = 300;
                this.LayoutRoot2.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// 患者卡片双击事件
        /// </summary>
        private void ContentControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
