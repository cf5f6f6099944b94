/*
 * A WPF user control whose back-border click removes it from the panel that hosts it.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace AlneDor.Client.FrontDesk
{
    /// <summary>
    /// 提醒打印发票
    /// </summary>
    public partial class FrmPrintInvoices : UserControl
    {
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public FrmPrintInvoices()
        {
            InitializeComponent();
        }
        #endregion

        #region 事件
        private void BorderBack_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var parent = this.Parent;
            // Only a Panel parent is handled; with no parent or another container type, the click
            // leaves the control in place.
            if (parent is Panel)
            {
                (parent as Panel).Children.Remove(this);
            }
        }
        #endregion
    }
}
