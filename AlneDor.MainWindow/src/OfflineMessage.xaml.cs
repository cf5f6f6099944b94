/*
 * Toggle button whose checked state lives in one static flag shared by all instances: checking or
 * unchecking any instance updates the flag, and each instance copies it on load. A collection
 * filter callback also switches the flag to checked when it is false.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media.Animation;

namespace AlneDor.MainWindow
{
    /// <summary>
    /// 离线消息
    /// </summary>
    public partial class OfflineMessage : ToggleButton
    {
        /// <summary>
        /// 静态数据变量
        /// </summary>
        static bool? globalChecked = false;
        /// <summary>
        /// 构造函数
        /// </summary>
        public OfflineMessage()
        {
            InitializeComponent();
            this.Loaded += (s, e) =>
            {
                this.IsChecked = globalChecked;
            };
        }

        protected override void OnChecked(RoutedEventArgs e)
        {
            base.OnChecked(e);
            globalChecked = true;
        }

        protected override void OnUnchecked(RoutedEventArgs e)
        {
            base.OnUnchecked(e);
            globalChecked = false;
        }

        private void CollectionViewSource_Filter(object sender, FilterEventArgs e)
        {
            // A null flag is left as is; only false switches the button on.
            if (globalChecked == false)
            {
                globalChecked = true;
                this.IsChecked = globalChecked;
            }
        }
    }
}
