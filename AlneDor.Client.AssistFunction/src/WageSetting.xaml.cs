/*
 * Salary settings page that shows the salary item name editor in its own content area and closes
 * by removing itself from its parent Panel.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace AlneDor.Client.AssistFunction
{
    public partial class WageSetting : UserControl
    {
        /// <summary>
        /// 薪资设置
        /// </summary>
        public WageSetting()
        {
            // 为此控件的 XAML 提供必需的初始化。
            InitializeComponent();
        }

        /// <summary>
        /// 回退按钮事件关闭当前窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        private void RbtnAdd_Click(object sender, RoutedEventArgs e)
        {
            // The item name page replaces anything already in the content area, so only one is
            // shown at a time.
            this.LayoutRootContent.Children.Clear();
            this.LayoutRootContent.Children.Add(new SalaryItemName());
        }
    }
}
